/*
 * Edits the AppSettings held by an AppSession through a settings dialog whose controls are filled
 * from and written back to Session.Config. The constructor keeps a mapped copy of the config, and
 * Load fills the controls through SetCfg before turning on SdhInit. From then on, some change
 * handlers write straight into Session.Config and rebuild the phone-prefix preview. btnOK_Click
 * copies the remaining fields and parses the intervals; if anything throws, it logs the stage
 * reached and keeps the dialog open. OnFormClosed puts the kept copy back unless the dialog ended
 * with OK.
 */
using Mapster;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmAutovitRoSetting : UIEditForm
    {
        private AppSession Session;
        /// <summary>
        /// Taken once in the constructor, before any handler can change Session.Config, and
        /// assigned back in OnFormClosed.
        /// </summary>
        private AppSettings SavedConfig;
        /// <summary>
        /// Stays false while Load runs SetCfg, so the TextChanged and SelectedIndexChanged events
        /// raised by filling the boxes do not rebuild the preview before both boxes hold their
        /// values.
        /// </summary>
        private bool SdhInit = false;
        private IContainer components = null;
        private UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel uiLabel11;
        private UITextBox IntervalListMax;
        private UILabel uiLabel7;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel uiLabel1;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;

        public FrmAutovitRoSetting(AppSession session)
        {
            InitializeComponent();
            Session = session;
            // Adapt maps the current config into an AppSettings instance kept as the value to
            // restore.
            SavedConfig = session.Config.Adapt<AppSettings>();
            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Written at once rather than on OK, which is why OnFormClosed may need to restore
            // SavedConfig.
            Session.Config.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void FrmAutovitRoSetting_Load(object sender, EventArgs e)
        {
            SetCfg(Session.Config);
            // Set only after SetCfg has filled every control, then the preview is built once by
            // hand.
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Only the controls are filled with defaults; the change handlers that fire then copy
            // some of those values into Session.Config.
            SetCfg(new AppSettings());
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Records the stage reached (0, 2 or 3) so the log entry shows which group of steps
            // threw.
            int ContinutFromLine = 0;
            try
            {
                Session.Config.PhoneFormat = PhoneFormat.Text;
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;
                ContinutFromLine = 2;
                // Only the exact text "0" is raised to 1; "00" passes unchanged and parses to 0.
                if (IntervalListMin.Text == "0") IntervalListMin.Text = "1";
                if (IntervalListMax.Text == "0") IntervalListMax.Text = "1";
                if (IntervalNextPageMin.Text == "0") IntervalNextPageMin.Text = "1";
                if (IntervalNextPageMax.Text == "0") IntervalNextPageMax.Text = "1";
                if (IntervalDetailMin.Text == "0") IntervalDetailMin.Text = "1";
                if (IntervalDetailMax.Text == "0") IntervalDetailMax.Text = "1";
                // Removes a single trailing semicolon: "a;b;" becomes "a;b", but "a;;" becomes
                // "a;".
                if (FilterUrls.Text.Right(1) == ";") FilterUrls.Text = FilterUrls.Text.Left(FilterUrls.Text.Length - 1);
                ContinutFromLine = 3;
                Session.Config.Username = Username.Text;
                // Stored in encrypted form; SetCfg decrypts it for display.
                Session.Config.Password = Password.Text.EncryptRSA("");
                Session.Config.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
                // Convert.ToInt32 throws on text such as "abc" or "", jumping to the catch; fields
                // set before the failing one are already in Session.Config.
                Session.Config.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Config.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Config.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Config.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Config.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Config.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
                Session.Config.FilterUrls = FilterUrls.Text;
                // Stamped only when every conversion above succeeded.
                Session.LastUpdate = DateTime.Now;
            }
            catch (Exception ex)
            {
                App.Debug(string.Format("Cfg.Save Error:  line:{0}  msg:{1}", ContinutFromLine, ex.Message), "SettingInit");
                // Setting DialogResult to None keeps the form from closing as OK, so the user can
                // correct the entry; a later cancel restores SavedConfig.
                DialogResult = DialogResult.None;
            }
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // Cleared first so an empty stored password does not leave the previous text, for
            // example after Reset.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact gives -1 when no item matches, which leaves nothing selected.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
            // Decrypted only when a value is present, so an empty password skips DecryptRSA.
            if (!string.IsNullOrEmpty(cfg.Password)) Password.Text = cfg.Password.DecryptRSA("");
            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text = cfg.FilterUrls;
        }

        public void TranslateForm()
        {
            // Every caption comes from the current TranslationStrings, so calling this again
            // relabels the form.
            TranslationStrings local = BaseConfig<TranslationStrings>.Current;
            this.Text = local.Options;
            TabOptions.Text = local.Options;
            TabFilters.Text = local.Filters;
            LblLogin.Text = local.Login;
            LblUsername.Text = local.Username;
            LblPassword.Text = local.Password;
            LblOptions.Text = local.Options;
            IsSaveOnlyHasPhone.Text = local.IsSaveOnlyHasPhone;
            LblInterval.Text = local.Interval;
            LblIntervalList.Text = local.GetList;
            LblIntervalNextPage.Text = local.NextPage;
            LblIntervalDetail.Text = local.GetDetail;
            LblSecond1.Text = local.Seconds;
            LblSecond2.Text = local.Seconds;
            LblSecond3.Text = local.Seconds;
            LblFilterUrls.Text = local.FilterBlockedUrls;
            BtnReset.Text = local.ResetDefault;
        }

        public void SetFilterPhoneInitial()
        {
            // Stays the bare marker when either box is empty, so the label then shows only the
            // marker, a break and the PhoneInitial text.
            string ret = "<UIColor>";
            try
            {
                // Removes any marker text typed into the box, then stores the cleaned text in the
                // config.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("<UIColor>", "");
                Session.Config.FilterPhoneInitial = FilterPhoneInitial.Text;
                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // The text GetBetween finds between the orange tags in the chosen format is
                    // put in front of every entered line.
                    string ext = PhoneFormat.Text.GetBetween("<color#orange>", "</color>");
                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // Split on "\n" only: "07\n02" yields ext+"07<br>"+ext+"02<br>"; with
                        // "\r\n" line ends the "\r" stays on each line.
                        string[] row = FilterPhoneInitial.Text.Split("\n", StringSplitOptions.None);
                        List<string> lst = new List<string>();
                        foreach (string item in row)
                        {
                            lst.Add(ext + item + "<br>");
                        }
                        ret = string.Join("", lst);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Debug("FrmAutovitRoSetting.SetFilterPhoneInitial" + ex.Message, "FrmAutovitRoSetting.SetFilterPhoneInitial");
            }
            // Runs after the catch as well, so the label is updated even when building the preview
            // failed.
            FilterPhoneInitialInfo.Text = ret + "<br>" + BaseConfig<TranslationStrings>.Current.PhoneInitial;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The handlers write into the session's settings as the user edits: a dialog closed without OK puts them back.
            if (DialogResult != DialogResult.OK) Session.Config = SavedConfig;
            // The base call comes after the restore, so Session.Config is settled before closing
            // finishes.
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose rather than the
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
