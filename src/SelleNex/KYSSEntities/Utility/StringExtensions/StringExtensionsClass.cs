using System;
using System.Globalization;

namespace SelleNex.KYSSEntities.Utility.StringExtensions
{
    /// <summary>
    /// Conversions of stored strings; a value that does not convert gives the type's default.
    /// </summary>
    public static class StringExtensionsClass
    {
        public static int ToInt(this string value)
        {
            if (int.TryParse(value, out int result))
            {
                return result;
            }
            return decimal.TryParse(value, out decimal number) ? (int)number : 0;
        }

        public static double ToDouble(this string value)
        {
            return double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double result) ? result : 0;
        }

        public static decimal ToDecimal(this string value)
        {
            return decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal result) ? result : 0;
        }

        /// <summary>
        /// The value as a number with two decimals ("0.00" when it holds none).
        /// </summary>
        public static string ToDoubleString(this string value)
        {
            return value.ToDoubleString(2);
        }

        /// <summary>
        /// The number with the given count of decimals, invariant culture.
        /// </summary>
        public static string ToDoubleString(this string value, int decimals)
        {
            return value.ToDouble().ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "1", "true", "y" and "yes" in any case are true.
        /// </summary>
        public static bool ToBool(this string value)
        {
            switch (value.TrimSafe().ToLowerInvariant())
            {
                case "1":
                case "true":
                case "y":
                case "yes":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Trims the value; null gives "".
        /// </summary>
        public static string TrimSafe(this string value)
        {
            return value == null ? "" : value.Trim();
        }

        /// <summary>
        /// The date and time the value holds; DateTime.MinValue when it holds none.
        /// </summary>
        public static DateTime ToDate(this string value)
        {
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result) ? result : DateTime.MinValue;
        }

        /// <summary>
        /// The date the value holds, without its time; DateTime.MinValue when it holds none.
        /// </summary>
        public static DateTime ToShortDate(this string value)
        {
            return value.ToDate().Date;
        }

        /// <summary>
        /// The value's date in short form; "" when it holds none.
        /// </summary>
        public static string ToShortDateString(this string value)
        {
            var date = value.ToDate();
            return date == DateTime.MinValue ? "" : date.ToShortDateString();
        }

        /// <summary>
        /// Compares ignoring case; null equals "".
        /// </summary>
        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value ?? "", other ?? "", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the value holds the other string, ignoring case; null holds nothing.
        /// </summary>
        public static bool ContainsIgnoreCase(this string value, string other)
        {
            return value != null && other != null && value.IndexOf(other, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The value as a format, filled with the arguments (string.Format).
        /// </summary>
        public static string Frmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
