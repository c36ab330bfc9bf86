/*
 * Starts the application with the AutovitRo tool window as its main form.
 */
using System;
using System.Windows.Forms;

namespace Obsalin
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new FrmAutovitRo());
        }
    }
}
