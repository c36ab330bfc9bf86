/*
 * Runs the AutovitRo tool window. The constructor labels the buttons, loads the saved session, and
 * ties the result list and the browser wrapper to it. Start readies the browser, makes the DOM
 * driver, marks the session as processing, turns on the ten-second save timer and awaits
 * GetDetail; any exception is logged, and the buttons reset either way. Stop only clears the flag
 * and resets the buttons. Options edits the session in a dialog and saves it on OK.
 */
using System;
using System.Windows.Forms;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public partial class FrmAutovitRo
    {
        private readonly WebView2Browser Browser;
        private readonly LeadResult Result;
        private WebView2DevToolsContext Driver;

        public FrmAutovitRo()
        {
            InitializeComponent();
            var local = BaseConfig<TranslationStrings>.Current;
            BtnStart.Text = local.Start;
            BtnStop.Text = local.Stop;
            BtnOptions.Text = local.Options;
            ToolId = "autovitro";
            ToolName = "AutovitRo";
            Text = ToolName;
            LoadSession();
            // This must follow LoadSession, because Result shares Session.Results, so leads added
            // through it are saved with the session.
            Result = new LeadResult { Datas = Session.Results };
            Browser = new WebView2Browser(WebView);
        }

        private async void BtnStart_Click(object sender, EventArgs e)
        {
            BtnStart.Enabled = false;
            BtnStop.Enabled = true;
            try
            {
                await Browser.WebView.EnsureCoreWebView2Async();
                // The driver is created on the first Start only and reused by later runs.
                Driver ??= await Browser.WebView.CoreWebView2.CreateDevToolsContextAsync();
                Session.IsProcessing = true;
                timerSaveSetting.Enabled = true;
                await GetDetail();
            }
            catch (Exception ex)
            {
                AddLog(ex.Message, nameof(BtnStart_Click), true);
            }
            StopScrape();
        }

        private void BtnStop_Click(object sender, EventArgs e)
        {
            StopScrape();
        }

        private void BtnOptions_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmAutovitRoSetting(Session))
                if (frm.ShowDialog(this) == DialogResult.OK)
                    SaveSession(true);
        }

        private void TimerSaveSetting_Tick(object sender, EventArgs e)
        {
            if (Session.IsProcessing)
                SaveSession(false);
        }

        /// <summary>
        /// Sets the run off: GetDetail stops before its next page.
        /// </summary>
        private void StopScrape()
        {
            Session.IsProcessing = false;
            BtnStart.Enabled = true;
            BtnStop.Enabled = false;
        }
    }
}
