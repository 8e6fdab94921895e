using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One column of a column configuration: the file's column name, its position, the entity
    /// field it fills (or the fixed value in EntityCode), its column type and transform.
    /// </summary>
    public class SFileImportColumnMappingDetail : RPEntityBase
    {
        #region Properties

        public string SFileImportColumnMappingID { get; set; }
        public string ColumnName { get; set; }
        public string ColumnSequence { get; set; }
        public string EntityField { get; set; }
        public string EntityCode { get; set; }
        public string SFileImportColumnTypeID { get; set; }
        public string SFileImportTransformTypeID { get; set; }

        private SFileImportColumnType _columnType;
        public SFileImportColumnType ColumnType => _columnType ?? (_columnType = SFileImportColumnType.GetByPrimaryKey(SFileImportColumnTypeID));

        #endregion Properties

        #region Methods

        public static List<SFileImportColumnMappingDetail> GetList(string columnMappingId)
        {
            return GetList<SFileImportColumnMappingDetail>("SFileImportColumnMappingID = @id", new Hashtable { { "id", columnMappingId } }, "CAST(ColumnSequence AS INTEGER), rowid");
        }

        public static SFileImportColumnMappingDetail GetEntity(Hashtable searchCriteria)
        {
            return GetListByValues<SFileImportColumnMappingDetail>(searchCriteria).FirstOrDefault();
        }

        #endregion Methods
    }
}
