// Stand-in for the CTI adapter, the COM server behind JalleZo's coclasses, which this machine
// lacks. ZalleRia.exe creates it through setting AdapterType. It keeps the state that the
// messages to UIAction set and answers with UIRefresh XML computed from that state.
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using JalleZo;

namespace Stubs
{
    public class CtiAdapterStub : CAdapterBase400
    {
        private readonly object stateLock = new object();
        private string instance = String.Empty;
        private bool widgetMode;
        private int ticks;
        private Dictionary<string, string> settings;
        private string lastCommand;
        private Dictionary<string, string> lastParameters = new Dictionary<string, string>();

        public event _IZalleRiaAdapterEvents_UIRefreshEventHandler UIRefresh;

        public event _IZalleRiaAdapterEvents_UpdateTrayMenuEventHandler UpdateTrayMenu;

        public string GetAdapterName()
        {
            return "CTI adapter stand-in";
        }

        public string GetAdapterVersion()
        {
            return "1.0";
        }

        public void OnTimerEvent()
        {
            lock (stateLock)
            {
                ticks++;
            }
            raiseUIRefresh();
        }

        public void UIAction(string message)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(message);
            string id = document.DocumentElement.GetAttribute("ID");
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            foreach (XmlElement parameter in document.DocumentElement.SelectNodes("PARAMETER"))
                parameters[parameter.GetAttribute("NAME")] = parameter.GetAttribute("VALUE");

            lock (stateLock)
            {
                switch (id)
                {
                    case "UPDATE_SID":
                        instance = parameters.ContainsKey("INSTANCE") ? parameters["INSTANCE"] : String.Empty;
                        break;
                    case "CONNECT":
                        settings = parameters;
                        break;
                    case "UPDATE_XML":
                        break;
                    case "SetCtiWidgetMode":
                    case "SetCtiAppMode":
                        widgetMode = id == "SetCtiWidgetMode";
                        break;
                    case "EXIT":
                        instance = String.Empty;
                        settings = null;
                        lastCommand = null;
                        break;
                    default:
                        lastCommand = id;
                        lastParameters = parameters;
                        break;
                }
            }

            if (id == "EXIT")
            {
                UpdateTrayMenu?.Invoke(String.Empty);
                return;
            }
            raiseUIRefresh();
            if (id == "CONNECT" || id == "SetCtiWidgetMode" || id == "SetCtiAppMode")
                UpdateTrayMenu?.Invoke(trayMenu());
        }

        private string trayMenu()
        {
            lock (stateLock)
            {
                return widgetMode
                    ? "<MENU><ITEM LABEL=\"App mode\" COMMAND=\"SetCtiAppMode\"/></MENU>"
                    : "<MENU><ITEM LABEL=\"Widget mode\" COMMAND=\"SetCtiWidgetMode\"/></MENU>";
            }
        }

        private void raiseUIRefresh()
        {
            StringBuilder xml = new StringBuilder();
            lock (stateLock)
            {
                using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    writer.WriteStartElement("CTI");
                    writer.WriteAttributeString("INSTANCE", instance);
                    writer.WriteAttributeString("CONNECTED", settings != null ? "true" : "false");
                    writer.WriteAttributeString("MODE", widgetMode ? "widget" : "app");
                    writer.WriteAttributeString("TICKS", ticks.ToString());
                    writeParameters(writer, "SETTINGS", settings);
                    if (lastCommand != null)
                    {
                        writer.WriteStartElement("COMMAND");
                        writer.WriteAttributeString("ID", lastCommand);
                        writeParameters(writer, "PARAMETERS", lastParameters);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }
            UIRefresh?.Invoke(xml.ToString());
        }

        private static void writeParameters(XmlWriter writer, string name, Dictionary<string, string> parameters)
        {
            if (parameters == null)
                return;
            writer.WriteStartElement(name);
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                writer.WriteStartElement("PARAMETER");
                writer.WriteAttributeString("NAME", parameter.Key);
                writer.WriteAttributeString("VALUE", parameter.Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
