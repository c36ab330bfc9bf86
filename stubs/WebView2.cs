// Stand-in for the WebView2 control (Microsoft.Web.WebView2), whose Edge runtime these machines lack:
// it drives chromium headless through PuppeteerSharp and shows a picture of each page it has loaded.
// The browser is the file that the CHROMIUM_PATH environment setting names, else `chromium` on the PATH.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using PuppeteerSharp;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        private IBrowser browser;

        public CoreWebView2 CoreWebView2 { get; private set; }

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public WebView2()
        {
            BackgroundImageLayout = ImageLayout.Zoom;
        }

        public async Task EnsureCoreWebView2Async()
        {
            if (CoreWebView2 != null)
                return;

            var path = Environment.GetEnvironmentVariable("CHROMIUM_PATH")
                ?? Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator).Select(x => Path.Combine(x, "chromium")).FirstOrDefault(File.Exists);
            browser = await Puppeteer.LaunchAsync(new LaunchOptions
            {
                ExecutablePath = path,
                Headless = true,
                Args = new[] { "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run" },
            });
            CoreWebView2 = new CoreWebView2(this, await browser.NewPageAsync());
        }

        internal async Task OnNavigationCompleted(bool isSuccess)
        {
            try
            {
                BackgroundImage = Image.FromStream(new MemoryStream(await CoreWebView2.Page.ScreenshotDataAsync()));
            }
            catch (Exception)
            {
                // the page moved on before its picture was taken
            }
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(isSuccess));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && browser != null)
                Task.Run(() => browser.CloseAsync()).Wait(5000);
            base.Dispose(disposing);
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private readonly WinForms.WebView2 owner;

        internal CoreWebView2(WinForms.WebView2 owner, IPage page)
        {
            this.owner = owner;
            Page = page;
        }

        /// <summary>The chromium page behind the control, for the DOM library stand-in.</summary>
        public IPage Page { get; }

        public async void Navigate(string uri)
        {
            var isSuccess = true;
            try
            {
                await Page.GoToAsync(uri);
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            await owner.OnNavigationCompleted(isSuccess);
        }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        public CoreWebView2NavigationCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; }
    }
}
