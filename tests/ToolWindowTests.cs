/*
 * Drives the tool window end to end on the shared UI thread: a test opens FrmAutovitRo, clicks a
 * button found by name and works on the modal dialog it opens, reading private controls by
 * reflection. Session state passes between window instances only through a JSON file beside the
 * test binaries, which tests delete or write first to fix their starting state. A loopback
 * HttpListener serves the pages a run visits and records their paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Xunit;

namespace Obsalin.Tests
{
    public class ToolWindowTests
    {
        /// <summary>
        /// Tests share this file, which works only because the assembly turns off parallel test
        /// runs.
        /// </summary>
        private static readonly string SessionFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutovitRo.json");

        [Fact]
        public void OptionsOkKeepsTheSettingsForTheNextStart()
        {
            // Deleting the file keeps an earlier run's settings from carrying in.
            File.Delete(SessionFile);
            var keptOpen = false;
            RunWindow("BtnOptions", dialog =>
            {
                Field<TextBox>(dialog, "IntervalListMax").Text = "five";
                Field<Button>(dialog, "btnOK").PerformClick();
                // A non-numeric interval must leave DialogResult at None, so OK is refused and the
                // dialog stays open for the corrected values below.
                keptOpen = dialog.DialogResult == DialogResult.None;
                Field<TextBox>(dialog, "IntervalListMax").Text = "5";
                // The read-back below expects 1 for this field, not the 0 entered here.
                Field<TextBox>(dialog, "IntervalDetailMin").Text = "0";
                // The trailing semicolon is expected to be gone on read-back.
                Field<TextBox>(dialog, "FilterUrls").Text = "spam.example;ads.example;";
                Field<TextBox>(dialog, "Password").Text = "s3cret";
                Field<Button>(dialog, "btnOK").PerformClick();
            });

            var shown = new string[3];
            RunWindow("BtnOptions", dialog =>
            {
                shown = new[] { "IntervalDetailMin", "FilterUrls", "Password" }.Select(x => Field<TextBox>(dialog, x).Text).ToArray();
                Field<Button>(dialog, "btnCancel").PerformClick();
            });

            Assert.True(keptOpen);
            Assert.Equal(new[] { "1", "spam.example;ads.example", "s3cret" }, shown);
            // The password shows as typed in the dialog, yet its plain text must not appear in the
            // saved file.
            Assert.DoesNotContain("s3cret", File.ReadAllText(SessionFile));
        }

        [Fact]
        public void StartVisitsEveryTargetAndSavesTheRun()
        {
            var visited = new List<string>();
            var listener = Serve(visited, out var root);
            // Setting both detail intervals to 1 keeps the waits between the two visits small.
            var session = new AppSession("autovitro", "AutovitRo", new AppSettings { IntervalDetailMin = 1, IntervalDetailMax = 1 });
            session.Targets.Add(new LeadTarget { Url = root + "one", Name = "One" });
            session.Targets.Add(new LeadTarget { Url = root + "two", Name = "Two" });
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(session));

            // Start must open a modal dialog, or RunWindow's wait never finishes; the action just
            // closes it.
            RunWindow("BtnStart", dialog => dialog.Close());
            // Closing the listener makes the pending GetContextAsync fail, which ends the serving
            // loop.
            listener.Close();

            // Visited targets are expected to be gone from the saved session.
            Assert.Empty(JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile)).Targets);
            Assert.Contains("/one", visited);
            Assert.Contains("/two", visited);
        }

        [Fact]
        public void SavedSessionComesBackWithItsTargetsAndResults()
        {
            File.Delete(SessionFile);
            // Two windows in turn, and the second must load what the first saved.
            UiThread.Run(() =>
            {
                using (var window = new FrmAutovitRo())
                {
                    window.Session.Targets.Add(new LeadTarget { Url = "http://localhost/one", Name = "One" });
                    window.Session.Results.Add(new Lead { ExtId = "7", Phone = "+40722123456" });
                    window.SaveSession(false);
                }

                using (var window = new FrmAutovitRo())
                {
                    Assert.Equal("http://localhost/one", window.Session.Targets.Single().Url);
                    Assert.Equal("+40722123456", window.Session.Results.Single().Phone);
                }
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Opens the tool window as the program does, clicks the button and hands the dialog that it
        /// opens to the action; the window closes once the dialog has gone.
        /// </summary>
        private static void RunWindow(string button, Action<Form> onDialog)
        {
            UiThread.Run(async () =>
            {
                using (var window = new FrmAutovitRo())
                {
                    window.Show();
                    // The watcher is set up before the click because PerformClick does not return
                    // until a modal dialog opened by that click closes; the timer then ticks
                    // inside the dialog's own message loop.
                    var closed = UiThread.OnDialog(onDialog);
                    ((Button)window.Controls.Find(button, true).Single()).PerformClick();
                    await closed;
                    await Task.Delay(500);
                }
            });
        }

        private static T Field<T>(object form, string name)
        {
            // Reads a private instance field by name; a wrong name makes GetField return null, so
            // the call throws NullReferenceException.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>
        /// Serves a small page at every path on a free loopback port, noting each path asked for.
        /// </summary>
        private static HttpListener Serve(List<string> visited, out string root)
        {
            // Binding to port 0 lets the system pick a free port, which is released again so
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            // Serves requests on a thread-pool task until the listener is closed.
            Task.Run(async () =>
            {
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    // The list is written here on another thread while the test reads it later,
                    // hence the lock.
                    lock (visited)
                        visited.Add(context.Request.Url.AbsolutePath);
                    var page = Encoding.UTF8.GetBytes("<html><body><p>Dealer</p></body></html>");
                    context.Response.ContentType = "text/html";
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }
    }
}
