/*
 * Exposes one application-scoped setting, a web service address, through one shared settings
 * instance. Callers read it via Default. The value comes from the application configuration, or
 * falls back to the declared default.
 */
namespace BeterSysUtil.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that threads reading the settings at the same time
        /// share one lock-protected object.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://tempuri.org")]
        public string BeterSysUtil_vecozocov_vz37_38Service {
            get {
                // The indexer key must equal the property name exactly for the lookup to find the
                // setting.
                return ((string)(this["BeterSysUtil_vecozocov_vz37_38Service"]));
            }
        }
    }
}
