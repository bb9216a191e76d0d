using System.Drawing;
using System.Reflection;

namespace BrowserConnector.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// The warning image served at /Warning.png (embedded src/Properties/Warning.png).
        /// </summary>
        internal static Bitmap Warning
        {
            get
            {
                return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BrowserConnector.Properties.Warning.png"));
            }
        }
    }
}
