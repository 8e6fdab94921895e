using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's pay history line.
    /// </summary>
    public class EPayHistDetail : RPEntityBase
    {
        public enum DBFieldName
        {
            CheckDate,
            FringeCode,
            TaxCode,
            Type
        }

        public static string GetEntityName()
        {
            return nameof(EPayHistDetail);
        }

        /// <summary>
        /// Splits the company's taxCode lines into taxCode and taxCodeHI (MED into MED and
        /// MED-HI); see SplitMedicare.
        /// </summary>
        public static List<RPEntityBase> ConvertMEDHi(string co, string taxCode, string taxCodeHI)
        {
            return SplitMedicare<EPayHistDetail>(co, taxCode, taxCodeHI);
        }

        /// <summary>
        /// The regular Medicare rate; what a line holds above it on its wages is the additional
        /// (high-income) Medicare tax.
        /// </summary>
        public const decimal MedicareRate = 0.0145m;

        /// <summary>
        /// For each of the company's lines of table T with the tax code, the line itself, its
        /// Amount cut to the regular rate on its Wages, and a new line with the same values but
        /// the Guidfield under taxCodeHI holding the rest of the Amount (zero when there is none).
        /// The lines are returned to be saved: the existing ones update, the new ones insert.
        /// </summary>
        internal static List<RPEntityBase> SplitMedicare<T>(string co, string taxCode, string taxCodeHI) where T : RPEntityBase, new()
        {
            var result = new List<RPEntityBase>();
            foreach (var line in GetList<T>("Co = @co COLLATE NOCASE AND TaxCode = @code", new Hashtable { { "co", co }, { "code", taxCode } }))
            {
                var amount = line.GetPropertySafe("Amount").ToDecimal();
                var regular = Math.Min(amount, Math.Round(line.GetPropertySafe("Wages").ToDecimal() * MedicareRate, 2));
                var hi = new T();
                foreach (var column in line.FieldNames.Except(new[] { nameof(DBFieldName.TaxCode), "Amount", "Guidfield" }, StringComparer.OrdinalIgnoreCase))
                {
                    if (line.GetPropertySafe(column) != "")
                    {
                        hi.SetProperty(column, line.GetPropertySafe(column));
                    }
                }
                hi.SetProperty(nameof(DBFieldName.TaxCode), taxCodeHI);
                hi.SetProperty("Amount", (amount - regular).ToString(CultureInfo.InvariantCulture));
                line.SetProperty("Amount", regular.ToString(CultureInfo.InvariantCulture));
                result.Add(line);
                result.Add(hi);
            }
            return result;
        }
    }
}
