namespace Obsalin
{
    public static class FrmMenu
    {
        /// <summary>
        /// Records the account's result count.
        /// </summary>
        public static void Log33(string account, string count)
        {
            App.Debug(account + ": " + count, nameof(Log33));
        }
    }
}
