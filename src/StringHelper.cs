using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Obsalin
{
    public static class StringHelper
    {
        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// Splits at a whole string, as later frameworks do: an empty separator leaves the text whole.
        /// </summary>
        public static string[] Split(this string text, string separator, StringSplitOptions options)
        {
            return separator.IsNullOrEmpty() ? new[] { text } : text.Split(new[] { separator }, options);
        }

        /// <summary>
        /// The digits of the text.
        /// </summary>
        public static string ExtractNumber(this string text)
        {
            return string.Concat(text.Where(char.IsDigit));
        }

        public static string ReplaceFirst(this string text, string oldValue, string newValue)
        {
            var index = text.IndexOf(oldValue, StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(0, index) + newValue + text.Substring(index + oldValue.Length);
        }

        public static string Left(this string text, int length)
        {
            return text.Substring(0, Math.Min(length, text.Length));
        }

        public static string Right(this string text, int length)
        {
            return text.Substring(Math.Max(0, text.Length - length));
        }

        /// <summary>
        /// The text between the first start and the end after it, or empty.
        /// </summary>
        public static string GetBetween(this string text, string start, string end)
        {
            var from = text.IndexOf(start, StringComparison.Ordinal);
            var to = from < 0 ? -1 : text.IndexOf(end, from + start.Length, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from + start.Length, to - from - start.Length);
        }

        public static string EncryptRSA(this string text, string key)
        {
            using (var rsa = KeyPair(key))
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
        }

        public static string DecryptRSA(this string text, string key)
        {
            using (var rsa = KeyPair(key))
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), true));
        }

        /// <summary>
        /// The key pair kept in the user's key store under the key's name, or under the program's name
        /// when the key is empty, so that a text encrypted in one run decrypts in the next.
        /// </summary>
        private static RSACryptoServiceProvider KeyPair(string key)
        {
            var container = new CspParameters { KeyContainerName = key.IsNullOrEmpty() ? nameof(Obsalin) : key };
            return new RSACryptoServiceProvider(container) { PersistKeyInCsp = true };
        }

        /// <summary>
        /// The phone in the chosen format: the format's dialling prefix (between &lt;color#orange&gt; and
        /// &lt;/color&gt;), then the number without its trunk zero or country code. Empty when the filter has
        /// lines and the number begins with none of them; as given when the format is empty.
        /// </summary>
        public static string FormatPhone(string phone, string format, string filterInitial)
        {
            if (format.IsNullOrEmpty())
                return phone;

            var prefix = format.GetBetween("<color#orange>", "</color>");
            var country = prefix.ExtractNumber().TrimStart('0');
            var number = phone.ExtractNumber();
            if (number.StartsWith("0") && !number.StartsWith("00"))
                number = number.Substring(1);
            else if (number.TrimStart('0').StartsWith(country))
                number = number.TrimStart('0').Substring(country.Length);

            var initials = (filterInitial ?? "").Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            if (initials.Count > 0 && !initials.Any(number.StartsWith))
                return "";

            return prefix + number;
        }
    }
}
