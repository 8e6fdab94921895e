namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The entity (table) that an import type's rows become.
    /// </summary>
    public class SFileImportEntityType : RPEntityBase
    {
        #region Properties

        public string SFileImportEntityTypeID { get; set; }
        public string EntityName { get; set; }

        #endregion Properties

        public static SFileImportEntityType GetByPrimaryKey(string id)
        {
            return GetByColumn<SFileImportEntityType>(nameof(SFileImportEntityTypeID), id);
        }
    }
}
