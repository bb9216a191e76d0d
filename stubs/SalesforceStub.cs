// Stand-in for the Salesforce SOAP API, which this machine can't reach: answers getServerTimestamp
// with the current time for the session ids it was started with, and with the INVALID_SESSION_ID
// fault for any other. Start: mono Stubs.exe PORT SESSIONID...
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs
{
    public class SalesforceStub
    {
        private const string partnerNamespace = "urn:partner.soap.sforce.com";
        private const string envelopeStart = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns=\"" + partnerNamespace + "\" xmlns:sf=\"urn:fault.partner.soap.sforce.com\"><soapenv:Body>";
        private const string envelopeEnd = "</soapenv:Body></soapenv:Envelope>";

        private readonly HttpListener listener = new HttpListener();
        private readonly string[] sessionIds;

        public SalesforceStub(int port, params string[] sessionIds)
        {
            this.sessionIds = sessionIds;
            // Serves plain HTTP on localhost only, whereas the real service is reached over HTTPS.
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public static void Main(string[] args)
        {
            SalesforceStub stub = new SalesforceStub(int.Parse(args[0]), args.Skip(1).ToArray());
            stub.Start();
            Console.WriteLine("Salesforce stand-in listening on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(serve) { IsBackground = true, Name = "SalesforceStub" }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                answer(context);
            }
        }

        private void answer(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
                request.LoadXml(reader.ReadToEnd());
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("sf", partnerNamespace);
            XmlNode sessionId = request.SelectSingleNode("//sf:SessionHeader/sf:sessionId", names);
            bool isTimestampCall = request.SelectSingleNode("//sf:getServerTimestamp", names) != null;

            string body;
            // Unlike the real API, which checks sessions it issued, only the ids given at start
            // pass, and any other operation also gets the session fault.
            if (isTimestampCall && sessionId != null && sessionIds.Contains(sessionId.InnerText))
            {
                context.Response.StatusCode = 200;
                body = "<getServerTimestampResponse><result><timestamp>" + XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc) + "</timestamp></result></getServerTimestampResponse>";
            }
            else
            {
                context.Response.StatusCode = 500;
                body = "<soapenv:Fault><faultcode>sf:INVALID_SESSION_ID</faultcode><faultstring>INVALID_SESSION_ID: Invalid Session ID found in SessionHeader</faultstring></soapenv:Fault>";
            }
            byte[] buffer = Encoding.UTF8.GetBytes(envelopeStart + body + envelopeEnd);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
            context.Response.Close();
        }
    }
}
