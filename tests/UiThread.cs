using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests
{
    /// <summary>
    /// The one UI thread that the tests share (Mono's Windows Forms keeps to one): each test runs in its
    /// message loop, as the program's own code does.
    /// </summary>
    internal static class UiThread
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static UiThread()
        {
            var thread = new Thread(() =>
            {
                foreach (var work in Work.GetConsumingEnumerable())
                    work();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Func<Task> test)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                ThreadExceptionEventHandler fail = (sender, e) => error = e.Exception;
                Application.ThreadException += fail;
                var loop = new ApplicationContext();
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                test().ContinueWith(x =>
                {
                    error = error ?? x.Exception?.InnerException;
                    loop.ExitThread();
                }, TaskScheduler.FromCurrentSynchronizationContext());
                Application.Run(loop);
                Application.ThreadException -= fail;
                done.Set();
            });
            Assert.True(done.Wait(TimeSpan.FromMinutes(2)));
            Assert.Null(error);
        }

        /// <summary>
        /// Hands the next modal dialog that shows to the action; the task ends once the dialog has closed.
        /// </summary>
        public static Task OnDialog(Action<Form> action)
        {
            var closed = new TaskCompletionSource<bool>();
            var timer = new System.Windows.Forms.Timer { Interval = 200, Enabled = true };
            timer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms)
                    if (dialog.Modal)
                    {
                        timer.Dispose();
                        dialog.FormClosed += (s, x) => closed.TrySetResult(true);
                        action(dialog);
                        return;
                    }
            };
            return closed.Task;
        }
    }
}
