namespace BeterSysUtil.Properties {


    internal sealed partial class Settings {

        /// <summary>
        /// Address of the COV service VZ801/802 (Controleer). Application-scoped: the host program's
        /// configuration file supplies it; the default is the local stand-in service.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8801/vz801802")]
        public string BeterSysUtil_vz801802Production_vz801802Service {
            get {
                return ((string)(this["BeterSysUtil_vz801802Production_vz801802Service"]));
            }
        }
    }
}
