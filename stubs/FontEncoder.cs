// Stand-in for IDAutomation's barcode font encoder (IDAutomation.NetAssembly.FontEncoder), a
// commercial library. It turns the text into the characters that a barcode font draws: Code 39
// between its * start and stop characters, Interleaved 2 of 5 as one character per pair of digits
// (00-93 as characters 33-126, 94-99 as 197-202) between start 203 and stop 204.
using System.Linq;
using System.Text;

namespace IDAutomation.NetAssembly
{
    public class FontEncoder
    {
        private const string Code39Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        /// <summary>
        /// The digits of the text, with a leading 0 when their count is odd, as 2 of 5 pairs.
        /// </summary>
        public string I2of5(string data)
        {
            var digits = new string((data ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length % 2 == 1)
            {
                digits = "0" + digits;
            }
            var encoded = new StringBuilder().Append((char)203);
            for (var i = 0; i < digits.Length; i += 2)
            {
                var pair = int.Parse(digits.Substring(i, 2));
                encoded.Append((char)(pair < 94 ? pair + 33 : pair + 103));
            }
            return encoded.Append((char)204).ToString();
        }

        /// <summary>
        /// The text in upper case, less the characters Code 39 has not, between * and *.
        /// </summary>
        public string Code39(string data)
        {
            return "*" + new string((data ?? "").ToUpperInvariant().Where(c => Code39Characters.IndexOf(c) >= 0).ToArray()) + "*";
        }
    }
}
