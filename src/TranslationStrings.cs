/*
 * Interface texts are read through BaseConfig<TranslationStrings>.Current, so every form shares
 * one instance, and a setter changes a text for all later readers.
 */
namespace Obsalin
{
    /// <summary>
    /// The interface texts, in English.
    /// </summary>
    public class TranslationStrings
    {
        public string Options { get; set; } = "Options";

        public string Filters { get; set; } = "Filters";

        public string Login { get; set; } = "Login";

        public string Username { get; set; } = "Username";

        public string Password { get; set; } = "Password";

        public string IsSaveOnlyHasPhone { get; set; } = "Save only leads that have a phone number";

        /// <summary>
        /// ShowWaiting also uses this text as the log type when it records a wait.
        /// </summary>
        public string Interval { get; set; } = "Interval";

        public string GetList { get; set; } = "Get list";

        public string NextPage { get; set; } = "Next page";

        public string GetDetail { get; set; } = "Get detail";

        /// <summary>
        /// ShowWaiting puts this after the number, as in "5 seconds".
        /// </summary>
        public string Seconds { get; set; } = "seconds";

        public string FilterBlockedUrls { get; set; } = "Blocked URLs (separated by ;)";

        public string ResetDefault { get; set; } = "Reset default";

        public string PhoneInitial { get; set; } = "Only numbers that begin with one of these initials (one a line) are kept.";

        public string DuplicateData { get; set; } = "Duplicate data";

        public string Completed { get; set; } = "Completed.";

        /// <summary>
        /// This is read once, in FrmAutovitRo's constructor, so a later change does not relabel the
        /// button.
        /// </summary>
        public string Start { get; set; } = "Start";

        public string Stop { get; set; } = "Stop";
    }
}
