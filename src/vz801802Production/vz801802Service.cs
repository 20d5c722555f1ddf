namespace BeterSysUtil.vz801802Production {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;


    /// <summary>
    /// Client of the insurer's COV service VZ801/802 (Controleer). The address is the application
    /// setting BeterSysUtil_vz801802Production_vz801802Service; VZ801 adds the client certificate.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="vz801802Binding", Namespace="http://schemas.vecozo.nl/VZ801802/v1")]
    public partial class vz801802Service : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        public vz801802Service() {
            this.Url = global::BeterSysUtil.Properties.Settings.Default.BeterSysUtil_vz801802Production_vz801802Service;
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.vecozo.nl/VZ801802/v1/Controleer", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ControleerResponse", Namespace="http://schemas.vecozo.nl/VZ801802/v1/messages")]
        public ControleerResponseType Controleer([System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/messages")] ControleerRequestType ControleerRequest) {
            object[] results = this.Invoke("Controleer", new object[] {
                        ControleerRequest});
            return ((ControleerResponseType)(results[0]));
        }
    }
}
