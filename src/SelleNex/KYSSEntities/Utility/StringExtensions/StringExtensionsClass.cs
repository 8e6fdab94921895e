using System;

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
    }
}
