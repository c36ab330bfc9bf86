using System;
using System.Linq;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public static class WebView2Helper
    {
        /// <summary>
        /// The first element that the path finds, waiting up to the timeout for it; null when none is
        /// found or the path is not valid.
        /// </summary>
        public static async Task<HtmlElement> WaitElementSafe(WebView2DevToolsContext driver, string path, bool isXPath, int timeoutMs)
        {
            var until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            try
            {
                var element = await FindElement(driver, path, isXPath);
                while (element == null && DateTime.UtcNow < until)
                {
                    await Task.Delay(200);
                    element = await FindElement(driver, path, isXPath);
                }
                return element;
            }
            catch (Exception ex)
            {
                App.Debug(path + ": " + ex.Message, nameof(WaitElementSafe));
                return null;
            }
        }

        /// <summary>
        /// The first element that the path finds; null when none is found or the path is not valid.
        /// </summary>
        public static Task<HtmlElement> FindElementSafe(WebView2DevToolsContext driver, string path, bool isXPath)
        {
            return WaitElementSafe(driver, path, isXPath, 0);
        }

        private static async Task<HtmlElement> FindElement(WebView2DevToolsContext driver, string path, bool isXPath)
        {
            return isXPath ? (await driver.XPathAsync(path)).FirstOrDefault() : await driver.QuerySelectorAsync(path);
        }
    }
}
