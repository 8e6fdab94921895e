using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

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

        /// <summary>
        /// The deduction code (column DedCode).
        /// </summary>
        [NotMapped]
        public string Dcode
        {
            get => GetPropertySafe(DBFieldName.DedCode.ToString());
            set => SetProperty(DBFieldName.DedCode.ToString(), value);
        }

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
