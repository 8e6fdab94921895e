using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// What a mapped file column is: a company or employee lookup, an item lookup, a pivot, data,
    /// a hard-coded value, a column to skip or one not to import (flags read through ToBool()).
    /// </summary>
    public class SFileImportColumnType : RPEntityBase
    {
        #region Properties

        public string SFileImportColumnTypeID { get; set; }
        public string Code { get; set; }
        public string IsCoLookup { get; set; }
        public string IsEeLookup { get; set; }
        public string IsItemLookup { get; set; }
        public string IsPivot { get; set; }
        public string IsData { get; set; }
        public string DoNotImport { get; set; }

        #endregion Properties

        #region Methods

        public static SFileImportColumnType GetByPrimaryKey(string id)
        {
            return GetByColumn<SFileImportColumnType>(nameof(SFileImportColumnTypeID), id);
        }

        public static List<SFileImportColumnType> GetList()
        {
            return GetList<SFileImportColumnType>("", new Hashtable());
        }

        #endregion Methods
    }
}
