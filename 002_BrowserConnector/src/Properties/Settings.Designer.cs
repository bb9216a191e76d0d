namespace BrowserConnector.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:11000")]
        public string AdapterUrl {
            get {
                return ((string)(this["AdapterUrl"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint AdapterExitWaitTime {
            get {
                return ((uint)(this["AdapterExitWaitTime"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.salesforce.com/services/Soap/u/23.0")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string ZalleRia_SFDCServiceReference_SforceService {
            get {
                return ((string)(this["ZalleRia_SFDCServiceReference_SforceService"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LogLevel {
            get {
                return ((int)(this["LogLevel"]));
            }
            set {
                this["LogLevel"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BrowserConnectorLogFile {
            get {
                return ((string)(this["BrowserConnectorLogFile"]));
            }
            set {
                this["BrowserConnectorLogFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CtiConnectorLogFile {
            get {
                return ((string)(this["CtiConnectorLogFile"]));
            }
            set {
                this["CtiConnectorLogFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("900000")]
        public uint XhrTimeout {
            get {
                return ((uint)(this["XhrTimeout"]));
            }
            set {
                this["XhrTimeout"] = value;
            }
        }
        
        /// <summary>
        /// Origins (each with its subdomains, separated by spaces) whose pages may set where session ids are checked.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://salesforce.com https://force.com")]
        public string SalesforceOrigins {
            get {
                return ((string)(this["SalesforceOrigins"]));
            }
        }
        
        /// <summary>
        /// Managed adapter type ("Type, Assembly") created instead of the COM coclass; empty: the COM coclass.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AdapterType {
            get {
                return ((string)(this["AdapterType"]));
            }
        }
    }
}
