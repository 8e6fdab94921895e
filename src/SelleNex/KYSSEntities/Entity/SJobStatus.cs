namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The transient status row of a running job.
    /// </summary>
    public class SJobStatus : RPEntityBase
    {
        public string Job { get; set; }

        public static SJobStatus GetByPrimaryKey(string job)
        {
            return GetByColumn<SJobStatus>(nameof(Job), job);
        }
    }
}
