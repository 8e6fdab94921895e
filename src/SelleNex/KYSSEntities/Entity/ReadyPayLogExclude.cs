namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company whose changes are not written to the change log while its row exists.
    /// </summary>
    public class ReadyPayLogExclude : RPEntityBase
    {
        public string Co { get; set; }

        public static ReadyPayLogExclude GetByPrimaryKey(string co)
        {
            return GetByColumn<ReadyPayLogExclude>(nameof(Co), co);
        }

        /// <summary>
        /// Excludes the company from change logging; true when its row exists afterwards.
        /// </summary>
        public static bool AddCompanyExclusion(string co)
        {
            var exclusion = GetByPrimaryKey(co);
            if (exclusion.IsExistingEntity)
            {
                return true;
            }
            exclusion.Co = co;
            return exclusion.Save();
        }

        /// <summary>
        /// Logs the company's changes again.
        /// </summary>
        public static bool RemoveCompanyExclusion(string co)
        {
            var exclusion = GetByPrimaryKey(co);
            return exclusion.IsNewEntity || exclusion.Delete();
        }
    }
}
