/*
 * Checks three helpers on their own: phone formatting with a format and filter string, a string
 * that encrypts and decrypts back, and XPath lookups in a live WebView2 page through its DevTools
 * context, run on the shared UI thread.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;
using Xunit;

namespace Obsalin.Tests
{
    public class RuleTests
    {
        [Theory]
        [InlineData("+40 722 123 456", "<color#orange>0040</color>xxxxxxxxx", "7", "0040722123456")]
        [InlineData("0722123456", "<color#orange>+40</color>xxxxxxxxx", "2\n3", "")]
        [InlineData("0722 123 456", "", "2", "0722 123 456")]
        public void FormatPhoneSetsThePrefixAndFiltersByInitial(string phone, string format, string filter, string expected)
        {
            Assert.Equal(expected, StringHelper.FormatPhone(phone, format, filter));
        }

        [Fact]
        public void PasswordReadsBackWithAnotherKeyObject()
        {
            var cipher = "s3cret".EncryptRSA("");
            // The cipher text must differ from the input and still decrypt back to it.
            Assert.NotEqual("s3cret", cipher);
            Assert.Equal("s3cret", cipher.DecryptRSA(""));
        }

        [Fact]
        public void ElementLookupsGiveTheFirstFoundOrNull()
        {
            // The WebView2 control is created and awaited inside the shared UI thread's message
            // loop.
            UiThread.Run(async () =>
            {
                using (var webView = new Microsoft.Web.WebView2.WinForms.WebView2())
                {
                    await webView.EnsureCoreWebView2Async();
                    Assert.True(await new WebView2Browser(webView).NavigateAndWaitAsync("data:text/html,<p>first</p><p>second</p>", 30000));
                    var driver = await webView.CoreWebView2.CreateDevToolsContextAsync();

                    // Both paragraphs match //p, and the first in document order is expected back.
                    var found = await WebView2Helper.WaitElementSafe(driver, "//p", true, 5000);
                    Assert.Equal("first", await found.EvaluateFunctionAsync<string>("function () { return this.textContent; }"));
                    // A lookup with no match gives null rather than throwing.
                    Assert.Null(await WebView2Helper.FindElementSafe(driver, "//table", true));
                    var watch = Stopwatch.StartNew();
                    // A malformed XPath must also give null, and in well under ten seconds despite
                    // the 30000 ms wait, so the error ends the wait early.
                    Assert.Null(await WebView2Helper.WaitElementSafe(driver, "//p[", true, 30000));
                    Assert.True(watch.ElapsedMilliseconds < 10000);
                }
            });
        }
    }
}
