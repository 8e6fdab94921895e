namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A kind of job, with the users told of its errors and warnings.
    /// </summary>
    public class SJobClass : RPEntityBase
    {
        public string JobClass { get; set; }
        public string ErrorUser { get; set; }
        public string WarningUser { get; set; }

        public static SJobClass GetByPrimaryKey(string jobClass)
        {
            return GetByColumn<SJobClass>(nameof(JobClass), jobClass);
        }
    }
}
