using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The column configuration of a file import: the file's format and layout, its import type,
    /// and (by its id) the mapping of its columns.
    /// </summary>
    public class SFileImportColumnMapping : RPEntityBase
    {
        #region Properties

        public string SFileImportColumnMappingID { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string SFileImportTypeID { get; set; }

        /// <summary>
        /// csv, xls or xlsx.
        /// </summary>
        public string FileFormat { get; set; }
        public string Delimiter { get; set; }
        public string HasFieldsEnclosedInQuotes { get; set; }
        public string GetColumnNamesFromHeader { get; set; }
        public string SkipNumberOfLines { get; set; }

        /// <summary>
        /// The columns a file must have, separated by commas.
        /// </summary>
        public string RequiredColumns { get; set; }

        public SFileImportType ImportType => SFileImportType.GetByPrimaryKey(SFileImportTypeID);

        #endregion Properties

        public static SFileImportColumnMapping GetByPrimaryKey(string id)
        {
            return GetByColumn<SFileImportColumnMapping>(nameof(SFileImportColumnMappingID), id);
        }
    }
}
