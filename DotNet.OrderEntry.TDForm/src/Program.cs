using System;
using System.Windows.Forms;

namespace DotNet.OrderEntry.TDForm
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            OrderEntry window = new OrderEntry();
            // Under Mono, Environment.Exit finalizes the window and its dialogs in no set order,
            // which fails while one still lays out another; disposing the window first ends it cleanly.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => window.Dispose();
            Application.Run(window);
        }
    }
}
