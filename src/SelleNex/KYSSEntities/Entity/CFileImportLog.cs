namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The log of one imported file: its schedule's code and description, the job, the summary
    /// of what was done and the errors.
    /// </summary>
    public class CFileImportLog : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string ImportDate { get; set; }
        public string JobId { get; set; }
        public string ErrorLog { get; set; }
        public string Summary { get; set; }
        public string Guidfield { get; set; }

        #endregion Properties

        public static CFileImportLog CreateEntity(bool isNew = true)
        {
            return new CFileImportLog();
        }
    }
}
