using System.Windows.Forms;

namespace DotNet.OrderEntry.TDForm
{
    public partial class AppRegistration : Form
    {
        public AppRegistration()
        {
            this.Text = "TD App Registration";
        }
    }
}
