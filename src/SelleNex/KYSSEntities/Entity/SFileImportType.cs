using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A kind of file import (its Code is one of DataImportFileBase.ImportTypes), with the entity
    /// that its rows become.
    /// </summary>
    public class SFileImportType : RPEntityBase
    {
        #region Properties

        public string SFileImportTypeID { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string SFileImportEntityTypeID { get; set; }

        /// <summary>
        /// The entity (table) that the rows of this import become.
        /// </summary>
        public SFileImportEntityType EntityType => SFileImportEntityType.GetByPrimaryKey(SFileImportEntityTypeID);

        /// <summary>
        /// The fields of the entity's table, which are the columns a file may carry; empty when
        /// the entity is not known.
        /// </summary>
        [NotMapped]
        public List<string> ValidColumns
        {
            get
            {
                var table = CommonDataProvider.Instance.GetDataTable("SELECT name FROM pragma_table_info(@table)", new Hashtable { { "table", EntityType.EntityName ?? "" } }, false, CommonDataProvider.DefaultConnectionName);
                return table.Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToList();
            }
        }

        #endregion Properties

        #region Methods

        public static SFileImportType GetByPrimaryKey(string id)
        {
            return GetByColumn<SFileImportType>(nameof(SFileImportTypeID), id);
        }

        public static List<SFileImportType> GetList()
        {
            return GetList<SFileImportType>("", new Hashtable());
        }

        #endregion Methods
    }
}
