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
    }
}
