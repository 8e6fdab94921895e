using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// Where a value (FieldCode) goes on a tax form: the PDF field (FormFieldName; a listing line's
    /// field holds {0} for the line number) and the mask that formats it. The mask's markers (ocr),
    /// (2of5), (3of9) and (2dXS) choose how the value is drawn; the rest is a .NET number or date
    /// format, such as "#,##0.00" or "000-00-0000" or "MM/dd/yyyy".
    /// </summary>
    public class STaxFormField : RPEntityBase
    {
        private static readonly string[] Markers = { "(ocr)", "(2of5)", "(3of9)", "(2dXS)" };

        public string FormCode { get; set; }
        public string FieldCode { get; set; }
        public string FormFieldName { get; set; }
        public string FormatMask { get; set; }

        public static List<STaxFormField> GetFields(string formCode)
        {
            return GetList<STaxFormField>("FormCode = @form COLLATE NOCASE", new Hashtable { { "form", formCode } });
        }

        /// <summary>
        /// The value through the mask less its markers: as it is when there is no mask, else as a
        /// number or a date; "" for a value that is neither.
        /// </summary>
        public string FormatFieldValue(string value)
        {
            var mask = Markers.Aggregate(FormatMask ?? "", (m, marker) => m.Replace(marker, "")).Trim();
            if (mask.Length == 0 || string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var number))
            {
                return number.ToString(mask, CultureInfo.InvariantCulture);
            }
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                return date.ToString(mask, CultureInfo.InvariantCulture);
            }
            return "";
        }
    }
}
