/*
 * Maps a company's earning code row onto the shared entity base. It exposes the EarnCode column as
 * Ecode along with the ACA exclusion and earn type.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An earning code of a company.
    /// </summary>
    public class CEarn : RPEntityBase
    {
        public enum DBFieldName
        {
            EarnCode
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The earning code (column EarnCode).
        /// </summary>
        [NotMapped]
        public string Ecode
        {
            // Ecode stores its value in the base under "EarnCode", so the property and the column
            // stay one value; NotMapped keeps Ecode from being treated as its own column.
            get => GetPropertySafe(DBFieldName.EarnCode.ToString());
            set => SetProperty(DBFieldName.EarnCode.ToString(), value);
        }

        public string ExcludeACA { get; set; }
        public string EarnType { get; set; }

        #endregion Properties

        public static List<CEarn> GetList(string co)
        {
            // COLLATE NOCASE matches co without regard to case, so "abc" also finds rows stored as
            // "ABC".
            return GetList<CEarn>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CEarn);
        }
    }
}
