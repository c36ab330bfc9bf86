using System;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;

namespace Obsalin
{
    /// <summary>
    /// The tool window's browser: its WebView2 control, and navigation that waits for the page.
    /// </summary>
    public class WebView2Browser
    {
        public WebView2Browser(Microsoft.Web.WebView2.WinForms.WebView2 webView)
        {
            WebView = webView;
        }

        public Microsoft.Web.WebView2.WinForms.WebView2 WebView { get; }

        /// <summary>
        /// Navigates to the url and waits until the page is loaded or the timeout has passed; true when it loaded.
        /// </summary>
        public async Task<bool> NavigateAndWaitAsync(string url, int timeoutMs)
        {
            var completed = new TaskCompletionSource<bool>();
            EventHandler<CoreWebView2NavigationCompletedEventArgs> handler = (sender, e) => completed.TrySetResult(e.IsSuccess);
            WebView.NavigationCompleted += handler;
            try
            {
                WebView.CoreWebView2.Navigate(url);
                return await Task.WhenAny(completed.Task, Task.Delay(timeoutMs)) == completed.Task && completed.Task.Result;
            }
            finally
            {
                WebView.NavigationCompleted -= handler;
            }
        }
    }
}
