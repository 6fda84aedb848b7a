namespace DotNet.OrderEntry.TDForm.Properties
{
    /// <summary>
    /// The images of the window, read from Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("DotNet.OrderEntry.TDForm.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap pin
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("pin"))); }
        }

        internal static System.Drawing.Bitmap red_status_icon
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("red_status_icon"))); }
        }
    }
}
