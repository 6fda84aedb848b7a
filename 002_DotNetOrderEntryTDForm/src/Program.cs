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
            Application.Run(new OrderEntry());
        }
    }
}
