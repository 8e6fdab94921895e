/*
 * Maps a company's calculation code row onto the shared entity base. It exposes the CalcCode
 * column as Code and can list every code of one company.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A calculation code of a company.
    /// </summary>
    public class CCalcCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            CalcCode
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The calculation code (column CalcCode).
        /// </summary>
        [NotMapped]
        public string Code
        {
            // Code reads and writes the base value stored under "CalcCode", so both names refer to
            // one value; NotMapped keeps Code from being treated as a separate column.
            get => GetPropertySafe(DBFieldName.CalcCode.ToString());
            set => SetProperty(DBFieldName.CalcCode.ToString(), value);
        }

        #endregion Properties

        #region Methods

        public static List<CCalcCodes> GetList(string co)
        {
            // Co is compared without COLLATE NOCASE, so the column's default collation applies.
            return GetList<CCalcCodes>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CCalcCodes);
        }

        #endregion Methods
    }
}
