/*
 * SOAP client that sends getServerTimestamp to the URL from settings with the session and
 * call-option headers and returns the server's time. A successful call shows that the session id
 * in SessionHeaderValue is accepted; a fault from the server surfaces as a SoapException from
 * Invoke.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace BrowserConnector.SFDCServiceReference
{
    /// <summary>
    /// Client proxy for the Salesforce partner SOAP API; only the call that checks a session.
    /// </summary>
    [WebServiceBinding(Name = "SoapBinding", Namespace = "urn:partner.soap.sforce.com")]
    public class SforceService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Set sessionId here before calling; the header named in the SoapHeader attribute is read
        /// from this field.
        /// </summary>
        public SessionHeader SessionHeaderValue;

        public CallOptions CallOptionsValue;

        public SforceService()
        {
            this.Url = Properties.Settings.Default.ZalleRia_SFDCServiceReference_SforceService;
        }

        [SoapHeader("SessionHeaderValue")]
        [SoapHeader("CallOptionsValue")]
        [SoapDocumentMethod("", RequestNamespace = "urn:partner.soap.sforce.com", ResponseNamespace = "urn:partner.soap.sforce.com", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("result")]
        public GetServerTimestampResult getServerTimestamp()
        {
            // The wrapped literal call has no arguments, and the single result element is
            // deserialized into GetServerTimestampResult.
            object[] results = this.Invoke("getServerTimestamp", new object[0]);
            return (GetServerTimestampResult)results[0];
        }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    [XmlRoot(Namespace = "urn:partner.soap.sforce.com", IsNullable = false)]
    public class SessionHeader : SoapHeader
    {
        public string sessionId;
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    [XmlRoot(Namespace = "urn:partner.soap.sforce.com", IsNullable = false)]
    public class CallOptions : SoapHeader
    {
        public string client;
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class GetServerTimestampResult
    {
        /// <summary>
        /// Filled from the xsd:dateTime in the response's result element.
        /// </summary>
        public DateTime timestamp;
    }
}
