namespace Obsalin
{
    public static class FrmMenu
    {
        /// <summary>
        /// Records the account's result count.
        /// </summary>
        public static void LogResultCount(string account, string count)
        {
            App.Debug(account + ": " + count, nameof(LogResultCount));
        }
    }
}
