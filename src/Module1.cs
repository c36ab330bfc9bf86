namespace Obsalin
{
    public static class Module1
    {
        /// <summary>
        /// The code's string hiding: the text is handed back as given.
        /// </summary>
        public static string SERT(string text, int key)
        {
            return text;
        }
    }
}
