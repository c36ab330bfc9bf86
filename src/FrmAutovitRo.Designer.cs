using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmAutovitRo
    {
        private Microsoft.Web.WebView2.WinForms.WebView2 WebView;
        private UISymbolButton BtnStart;
        private UISymbolButton BtnStop;
        private UISymbolButton BtnOptions;
        private ProgressBar Progres;
        private ResultGrid Results;
        private Timer timerSaveSetting;

        private void InitializeComponent()
        {
            WebView = new Microsoft.Web.WebView2.WinForms.WebView2 { Name = nameof(WebView), Dock = DockStyle.Fill };
            BtnStart = new UISymbolButton { Name = nameof(BtnStart) };
            BtnStop = new UISymbolButton { Name = nameof(BtnStop), Enabled = false };
            BtnOptions = new UISymbolButton { Name = nameof(BtnOptions) };
            Progres = new ProgressBar { Name = nameof(Progres), Width = 400 };
            Results = new ResultGrid { Name = nameof(Results), Dock = DockStyle.Fill };
            LogList = new ListBox { Name = nameof(LogList), Dock = DockStyle.Right, Width = 420 };
            timerSaveSetting = new Timer { Interval = 10000 };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 240 };

            BtnStart.Click += BtnStart_Click;
            BtnStop.Click += BtnStop_Click;
            BtnOptions.Click += BtnOptions_Click;
            timerSaveSetting.Tick += TimerSaveSetting_Tick;
            bar.Controls.AddRange(new Control[] { BtnStart, BtnStop, BtnOptions, Progres });
            bottom.Controls.AddRange(new Control[] { Results, LogList });
            Controls.AddRange(new Control[] { WebView, bottom, bar });
            ClientSize = new Size(1100, 760);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
