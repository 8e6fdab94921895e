using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A code of a file (FileCode) in one entity field and the system's value that it stands for.
    /// </summary>
    public class SFileImportCodeMapping : RPEntityBase
    {
        #region Properties

        public string SFileImportColumnMappingID { get; set; }
        public string EntityField { get; set; }
        public string FileCode { get; set; }
        public string MappedValue { get; set; }

        #endregion Properties

        public static List<SFileImportCodeMapping> GetList(string columnMappingId)
        {
            return GetList<SFileImportCodeMapping>("SFileImportColumnMappingID = @id", new Hashtable { { "id", columnMappingId } });
        }
    }
}
