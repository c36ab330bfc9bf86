using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin
{
    public static class App
    {
        private static readonly Dictionary<string, string> Codes = new Dictionary<string, string>();

        /// <summary>
        /// The forms to translate.
        /// </summary>
        public static List<Form> TranslateForms { get; } = new List<Form>();

        public static void Debug(string message, string source)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, source, message);
        }

        /// <summary>
        /// Puts a value into the tool's code list under the key; the kind is not part of the key.
        /// </summary>
        public static void IsiListKode(string toolId, int kind, string key, string value)
        {
            Codes[toolId + "|" + key] = value;
        }

        /// <summary>
        /// The value under the key in the tool's code list, or null.
        /// </summary>
        public static string ProsesCode(string toolId, string key)
        {
            return Codes.TryGetValue(toolId + "|" + key, out var value) ? value : null;
        }
    }
}
