using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A transform of a file's value before import: the text matching Pattern (a regular
    /// expression) is replaced by Replacement.
    /// </summary>
    public class SFileImportTransformType : RPEntityBase
    {
        #region Properties

        public string SFileImportTransformTypeID { get; set; }
        public string Code { get; set; }
        public string Pattern { get; set; }
        public string Replacement { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The transform of the id; null when there is none.
        /// </summary>
        public static SFileImportTransformType GetByPrimaryKey(string id)
        {
            return GetList<SFileImportTransformType>("SFileImportTransformTypeID = @id COLLATE NOCASE", new Hashtable { { "id", id } }).FirstOrDefault();
        }

        /// <summary>
        /// The value transformed; unchanged when the transform has no pattern.
        /// </summary>
        public static string ProcessTransform(SFileImportTransformType transform, string value)
        {
            if (string.IsNullOrEmpty(transform.Pattern))
            {
                return value ?? "";
            }
            return Regex.Replace(value ?? "", transform.Pattern, transform.Replacement ?? "");
        }

        #endregion Methods
    }
}
