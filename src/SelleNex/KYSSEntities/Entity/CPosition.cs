/*
 * Holds a company's position codes and loads them either for a whole company or for one
 * eligibility rule, in both cases through the base GetList with named parameters. PositionCode has
 * no column of its own and works on the Position column's value in the base property store.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A position code of a company, which the eligibility rule named by EligibilityCode moves
    /// employees to.
    /// </summary>
    public class CPosition : RPEntityBase
    {
        public enum DBFieldName
        {
            Position
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The position code (column Position).
        /// </summary>
        [NotMapped]
        public string PositionCode
        {
            // Both accessors use the key "Position" from DBFieldName, so PositionCode and the
            // Position column share one stored value; the getter goes through GetPropertySafe.
            get => GetPropertySafe(DBFieldName.Position.ToString());
            set => SetProperty(DBFieldName.Position.ToString(), value);
        }

        public string Title { get; set; }
        public string EligibilityCode { get; set; }

        #endregion Properties

        #region Methods

        public static List<CPosition> GetList(string co)
        {
            return GetList<CPosition>("Co = @co", new Hashtable { { "co", co } });
        }

        /// <summary>
        /// Compares both Co and EligibilityCode with COLLATE NOCASE, which folds ASCII letters, so
        /// a co of "abc" matches a stored "ABC"; GetList above leaves Co to the column's collation
        /// instead.
        /// </summary>
        public static List<CPosition> GetPositionsByEligibilityRules(string co, string eligibilityCode)
        {
            return GetList<CPosition>("Co = @co COLLATE NOCASE AND EligibilityCode = @code COLLATE NOCASE", new Hashtable { { "co", co }, { "code", eligibilityCode } });
        }

        public static string GetEntityName()
        {
            return nameof(CPosition);
        }

        #endregion Methods
    }
}
