/*
 * Returns the embedded connector page, reading the resource on the first call and reusing the
 * cached string afterwards.
 */
using System.IO;
using System.Reflection;

namespace BrowserConnector.WebConnector
{
    public static class WebConnectorProvider
    {
        private static string webConnectorPage;

        /// <summary>
        /// The page the Salesforce frame loads with ?sfdcFrameOrigin (embedded ConnectorPage.html),
        /// read once.
        /// </summary>
        public static string GetWebConnectorPage()
        {
            // A missing resource gives a null stream, and the StreamReader constructor then throws
            // ArgumentNullException.
            if (webConnectorPage == null)
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrowserConnector.WebConnector.ConnectorPage.html"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    webConnectorPage = reader.ReadToEnd();
                }
            }
            return webConnectorPage;
        }
    }
}
