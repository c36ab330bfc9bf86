// Stand-in for the WebView2 DOM library (WebView2.DevTools.Dom), which NuGet does not serve: it works on
// the chromium page behind the WebView2 stand-in through PuppeteerSharp. A script is a function that
// runs with `this` bound to the element; anything else fails in the page as it would in the browser.
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using PuppeteerSharp;

namespace WebView2.DevTools.Dom
{
    public static class CoreWebView2Extensions
    {
        public static Task<WebView2DevToolsContext> CreateDevToolsContextAsync(this CoreWebView2 coreWebView2)
        {
            return Task.FromResult(new WebView2DevToolsContext(coreWebView2.Page));
        }
    }

    public class WebView2DevToolsContext
    {
        private readonly IPage page;

        internal WebView2DevToolsContext(IPage page)
        {
            this.page = page;
        }

        public async Task<HtmlElement[]> XPathAsync(string xpath)
        {
            return await new HtmlElement(await page.EvaluateExpressionHandleAsync("document")).XPathAsync(xpath);
        }

        public async Task<HtmlElement> QuerySelectorAsync(string selector)
        {
            var handle = await page.QuerySelectorAsync(selector);
            return handle == null ? null : new HtmlElement(handle);
        }
    }

    public class HtmlElement
    {
        private const string CallScript = "(element, script, ...args) => eval('(' + script + ')').apply(element, args)";
        private const string XPathScript = @"(root, xpath) => {
            const found = document.evaluate(xpath, root, null, XPathResult.ORDERED_NODE_SNAPSHOT_TYPE, null);
            return Array.from({ length: found.snapshotLength }, (_, i) => found.snapshotItem(i));
        }";

        private readonly IJSHandle handle;

        internal HtmlElement(IJSHandle handle)
        {
            this.handle = handle;
        }

        public Task EvaluateFunctionAsync(string script, params object[] args)
        {
            return handle.EvaluateFunctionAsync(CallScript, Arguments(script, args));
        }

        public Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
        {
            return handle.EvaluateFunctionAsync<T>(CallScript, Arguments(script, args));
        }

        public async Task<HtmlElement[]> XPathAsync(string xpath)
        {
            var found = await (await handle.EvaluateFunctionHandleAsync(XPathScript, xpath)).GetPropertiesAsync();
            return found.Values.OfType<IElementHandle>().Select(x => new HtmlElement(x)).ToArray();
        }

        private static object[] Arguments(string script, object[] args)
        {
            return new object[] { script }.Concat(args.Select(x => x is HtmlElement element ? element.handle : x)).ToArray();
        }
    }
}
