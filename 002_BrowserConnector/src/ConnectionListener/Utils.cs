/*
 * Helpers for the HTTP listener: normalizing a prefix, writing a complete response, and checking
 * for a Salesforce page open in Internet Explorer. DoResponse sets the status, the length and a
 * UTF-8 body and closes the response, and it logs instead of throwing when writing fails.
 */
using System;
using System.Net;
using System.Text;

using BrowserConnector.CDCSFE;

namespace BrowserConnector.ConnectionListener
{
    public static class Utils
    {
        /// <summary>
        /// HttpListener prefixes must end with a slash.
        /// </summary>
        public static string MakeValidUriPrefix(string url)
        {
            return url.EndsWith("/") ? url : url + "/";
        }

        public static void DoResponse(HttpListenerResponse response, string responseString)
        {
            DoResponse(response, responseString, HttpStatusCode.OK, "OK");
        }

        /// <summary>
        /// The CDCSFE hook runs before anything is written, and the error hook runs after any
        /// failure; either way the response must not be used again after this call.
        /// </summary>
        public static void DoResponse(HttpListenerResponse response, string responseString, HttpStatusCode code, string statusDesc)
        {
            try
            {
                CDCSFEExtensions.OnDoResponse(response, responseString, code, statusDesc);

                response.StatusCode = (int)code;
                response.StatusDescription = statusDesc;
                // ContentLength64 is a byte count, not a character count: "é" is one char but two
                // UTF-8 bytes.
                byte[] buffer = Encoding.UTF8.GetBytes(responseString);
                response.ContentLength64 = buffer.Length;
                response.OutputStream.Write(buffer, 0, buffer.Length);
                response.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "Utils.DoResponse: Cannot send the response.", ex);
                CDCSFEExtensions.OnDoResponseError();
            }
        }

        /// <summary>
        /// True when an Internet Explorer window shows a Salesforce page. The shell's window list
        /// exists only on Windows; anywhere else no window is found.
        /// </summary>
        public static bool ValidSfdcIeInstanceExists()
        {
            try
            {
                Type shellType = Type.GetTypeFromProgID("Shell.Application");
                if (shellType == null)
                    return false;

                // Dynamic calls here are late-bound COM calls; any failure while listing windows
                // is logged and counts as no match.
                dynamic shell = Activator.CreateInstance(shellType);
                foreach (dynamic window in shell.Windows())
                {
                    string fullName = window.FullName;
                    string url = window.LocationURL;
                    // The executable name is compared without regard to case, but the URL test is
                    // a case-sensitive substring check.
                    if (fullName != null && fullName.ToLowerInvariant().EndsWith("iexplore.exe") &&
                        url != null && (url.Contains(".salesforce.com") || url.Contains(".force.com")))
                        return true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "Utils.ValidSfdcIeInstanceExists: Cannot list the Internet Explorer windows.", ex);
            }
            return false;
        }
    }
}
