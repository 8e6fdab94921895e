using System;
using System.Collections;
using System.Linq;

namespace SelleNex.KYSSEntities.Utility
{
    /// <summary>
    /// String helpers shared by the jobs.
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// Reads a "key=value&amp;key=value" block; an empty block gives an empty table, and a
        /// part without "=" gives a key with an empty value.
        /// </summary>
        public static Hashtable UnpackPropertiesBlockToHashtable(string block)
        {
            var table = new Hashtable();
            foreach (var part in (block ?? "").Split('&').Where(p => p.Length > 0))
            {
                var split = part.IndexOf('=');
                if (split < 0)
                {
                    table[part] = "";
                }
                else
                {
                    table[part.Substring(0, split)] = part.Substring(split + 1);
                }
            }
            return table;
        }

        /// <summary>
        /// Writes the table as a "key=value&amp;key=value" block, each value by its ToString().
        /// </summary>
        public static string PackPropertiesBlockToHashtable(Hashtable properties)
        {
            if (properties == null)
            {
                return "";
            }
            return string.Join("&", properties.Cast<DictionaryEntry>().Select(e => e.Key + "=" + e.Value));
        }

        /// <summary>
        /// The value with only letters, digits, hyphens and single spaces (and, as asked, the
        /// business name characters &amp; ' ( ) or the slash), trimmed and cut to maxLength when
        /// that is above 0; "" for null.
        /// </summary>
        public static string CleanNonLettersAndDigitsSpacesAndHypens(string value, int maxLength = 0, bool allowNameCharacters = false, bool allowSlash = false)
        {
            return Clean(value, maxLength, c => char.IsLetterOrDigit(c) || c == '-' || (allowNameCharacters && "&'()".IndexOf(c) >= 0) || (allowSlash && c == '/'));
        }

        /// <summary>
        /// A city name of letters (and digits, as asked) and single spaces, cut to maxLength.
        /// </summary>
        public static string CleanCityName(string value, int maxLength = 0, bool allowDigits = false)
        {
            return Clean(value, maxLength, c => char.IsLetter(c) || (allowDigits && char.IsDigit(c)));
        }

        /// <summary>
        /// A person's name of letters, digits, hyphens and single spaces, cut to maxLength.
        /// </summary>
        public static string CleanPersonName(string value, int maxLength = 0)
        {
            return Clean(value, maxLength, c => char.IsLetterOrDigit(c) || c == '-');
        }

        private static string Clean(string value, int maxLength, Func<char, bool> keep)
        {
            var words = new string((value ?? "").Select(c => keep(c) ? c : ' ').ToArray())
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var clean = string.Join(" ", words);
            return maxLength > 0 && clean.Length > maxLength ? clean.Substring(0, maxLength).TrimEnd() : clean;
        }
    }
}
