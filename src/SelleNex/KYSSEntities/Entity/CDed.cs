using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A deduction code of a company with its settings.
    /// </summary>
    public class CDed : RPEntityBase
    {
        public enum DBFieldName
        {
            DedCode
        }

        #region Properties

        public string Co { get; set; }
        public string Dcode { get; set; }
        public string DedType { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's deductions; those of the type when one is given.
        /// </summary>
        public static List<CDed> GetList(string co, string dedType)
        {
            return GetList<CDed>("Co = @co AND (@type = '' OR DedType = @type)", new Hashtable { { "co", co }, { "type", dedType ?? "" } });
        }

        public static string GetEntityName()
        {
            return nameof(CDed);
        }

        #endregion Methods
    }
}
