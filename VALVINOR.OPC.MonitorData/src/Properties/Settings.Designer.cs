namespace VALVINOR.OPC.MonitorData.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public string LastUsedRemoteAddress {
            get {
                return ((string)(this["LastUsedRemoteAddress"]));
            }
            set {
                this["LastUsedRemoteAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public bool LastUsedRemote {
            get {
                return ((bool)(this["LastUsedRemote"]));
            }
            set {
                this["LastUsedRemote"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public int DefaultKeepAlive {
            get {
                return ((int)(this["DefaultKeepAlive"]));
            }
            set {
                this["DefaultKeepAlive"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public bool ShowProperties {
            get {
                return ((bool)(this["ShowProperties"]));
            }
            set {
                this["ShowProperties"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public bool SortServerBrowserNodesAutomatically {
            get {
                return ((bool)(this["SortServerBrowserNodesAutomatically"]));
            }
            set {
                this["SortServerBrowserNodesAutomatically"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public float DefaultDeadBand {
            get {
                return ((float)(this["DefaultDeadBand"]));
            }
            set {
                this["DefaultDeadBand"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("alex")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public string RecentUrl1 {
            get {
                return ((string)(this["RecentUrl1"]));
            }
            set {
                this["RecentUrl1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("kim")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public string RecentUrl2 {
            get {
                return ((string)(this["RecentUrl2"]));
            }
            set {
                this["RecentUrl2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("sam")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public string RecentUrl3 {
            get {
                return ((string)(this["RecentUrl3"]));
            }
            set {
                this["RecentUrl3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("lee")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public string RecentUrl4 {
            get {
                return ((string)(this["RecentUrl4"]));
            }
            set {
                this["RecentUrl4"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("jo")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        public string RecentUrl5 {
            get {
                return ((string)(this["RecentUrl5"]));
            }
            set {
                this["RecentUrl5"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::VALVINOR.OPC.Monitor.Auxiliaries.CustomSettingsProvider))]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection RecentUrls {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["RecentUrls"]));
            }
            set {
                this["RecentUrls"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool LastSearchLocal {
            get {
                return ((bool)(this["LastSearchLocal"]));
            }
            set {
                this["LastSearchLocal"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LastLocation {
            get {
                return ((string)(this["LastLocation"]));
            }
            set {
                this["LastLocation"] = value;
            }
        }
    }
}
