namespace BeterSysUtil.vecozocov {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="vz37-38Binding", Namespace="http://ei.vektis.nl")]
    public partial class vz3738Service : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback controleerOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public vz3738Service() {
            this.Url = global::BeterSysUtil.Properties.Settings.Default.BeterSysUtil_vecozocov_vz37_38Service;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event controleerCompletedEventHandler controleerCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vektis.nl/downloads/vz37-38/v10/wsdl#controleer", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("ControleerOutput", Namespace="http://ei.vektis.nl")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("Verzekerden", IsNullable=false)]
        public RetourinfoCovType[] controleer([System.Xml.Serialization.XmlElementAttribute(Namespace="http://ei.vektis.nl")] ControleerInput ControleerInput) {
            object[] results = this.Invoke("controleer", new object[] {
                        ControleerInput});
            return ((RetourinfoCovType[])(results[0]));
        }
        
        /// <remarks/>
        public void controleerAsync(ControleerInput ControleerInput) {
            this.controleerAsync(ControleerInput, null);
        }
        
        /// <remarks/>
        public void controleerAsync(ControleerInput ControleerInput, object userState) {
            if ((this.controleerOperationCompleted == null)) {
                this.controleerOperationCompleted = new System.Threading.SendOrPostCallback(this.OncontroleerOperationCompleted);
            }
            this.InvokeAsync("controleer", new object[] {
                        ControleerInput}, this.controleerOperationCompleted, userState);
        }
        
        private void OncontroleerOperationCompleted(object arg) {
            if ((this.controleerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.controleerCompleted(this, new controleerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://ei.vektis.nl")]
    public partial class ControleerInput {
        
        private AanvraagCovType[] verzekerdenField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Verzekerde", IsNullable=false)]
        public AanvraagCovType[] Verzekerden {
            get {
                return this.verzekerdenField;
            }
            set {
                this.verzekerdenField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ei.vektis.nl")]
    public partial class AanvraagCovType {
        
        private int volgnummerField;
        
        private int bSNField;
        
        private bool bSNFieldSpecified;
        
        private string verzekerdenNummerField;
        
        private int uZOVINummerField;
        
        private bool uZOVINummerFieldSpecified;
        
        private string patientNummerField;
        
        private System.DateTime geboorteDatumField;
        
        private int geslachtField;
        
        private bool geslachtFieldSpecified;
        
        private string achternaamField;
        
        private string postcodeField;
        
        private int huisnummerField;
        
        private bool huisnummerFieldSpecified;
        
        private string huisnummerToevoegingField;
        
        private System.DateTime peildatumVerzekeringField;
        
        private int soortVerzekeringField;
        
        private bool nAWVerzekerdeRetournerenField;
        
        /// <remarks/>
        public int Volgnummer {
            get {
                return this.volgnummerField;
            }
            set {
                this.volgnummerField = value;
            }
        }
        
        /// <remarks/>
        public int BSN {
            get {
                return this.bSNField;
            }
            set {
                this.bSNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BSNSpecified {
            get {
                return this.bSNFieldSpecified;
            }
            set {
                this.bSNFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string VerzekerdenNummer {
            get {
                return this.verzekerdenNummerField;
            }
            set {
                this.verzekerdenNummerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UZOVI-Nummer")]
        public int UZOVINummer {
            get {
                return this.uZOVINummerField;
            }
            set {
                this.uZOVINummerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UZOVINummerSpecified {
            get {
                return this.uZOVINummerFieldSpecified;
            }
            set {
                this.uZOVINummerFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string PatientNummer {
            get {
                return this.patientNummerField;
            }
            set {
                this.patientNummerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime GeboorteDatum {
            get {
                return this.geboorteDatumField;
            }
            set {
                this.geboorteDatumField = value;
            }
        }
        
        /// <remarks/>
        public int Geslacht {
            get {
                return this.geslachtField;
            }
            set {
                this.geslachtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GeslachtSpecified {
            get {
                return this.geslachtFieldSpecified;
            }
            set {
                this.geslachtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string Achternaam {
            get {
                return this.achternaamField;
            }
            set {
                this.achternaamField = value;
            }
        }
        
        /// <remarks/>
        public string Postcode {
            get {
                return this.postcodeField;
            }
            set {
                this.postcodeField = value;
            }
        }
        
        /// <remarks/>
        public int Huisnummer {
            get {
                return this.huisnummerField;
            }
            set {
                this.huisnummerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HuisnummerSpecified {
            get {
                return this.huisnummerFieldSpecified;
            }
            set {
                this.huisnummerFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string HuisnummerToevoeging {
            get {
                return this.huisnummerToevoegingField;
            }
            set {
                this.huisnummerToevoegingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime PeildatumVerzekering {
            get {
                return this.peildatumVerzekeringField;
            }
            set {
                this.peildatumVerzekeringField = value;
            }
        }
        
        /// <remarks/>
        public int SoortVerzekering {
            get {
                return this.soortVerzekeringField;
            }
            set {
                this.soortVerzekeringField = value;
            }
        }
        
        /// <remarks/>
        public bool NAWVerzekerdeRetourneren {
            get {
                return this.nAWVerzekerdeRetournerenField;
            }
            set {
                this.nAWVerzekerdeRetournerenField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ei.vektis.nl")]
    public partial class VerzekeringType {
        
        private int uZOVINummerField;
        
        private string verzekerdenNummerField;
        
        private int soortVerzekeringField;
        
        private string verzekeringsPakketCodeField;
        
        private string verzekeringsPakketNaamField;
        
        private System.DateTime ingangsDatumField;
        
        private System.DateTime eindDatumField;
        
        private bool eindDatumFieldSpecified;
        
        private int resultaatCodeCOVField;
        
        private bool resultaatCodeCOVFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("UZOVI-Nummer")]
        public int UZOVINummer {
            get {
                return this.uZOVINummerField;
            }
            set {
                this.uZOVINummerField = value;
            }
        }
        
        /// <remarks/>
        public string VerzekerdenNummer {
            get {
                return this.verzekerdenNummerField;
            }
            set {
                this.verzekerdenNummerField = value;
            }
        }
        
        /// <remarks/>
        public int SoortVerzekering {
            get {
                return this.soortVerzekeringField;
            }
            set {
                this.soortVerzekeringField = value;
            }
        }
        
        /// <remarks/>
        public string VerzekeringsPakketCode {
            get {
                return this.verzekeringsPakketCodeField;
            }
            set {
                this.verzekeringsPakketCodeField = value;
            }
        }
        
        /// <remarks/>
        public string VerzekeringsPakketNaam {
            get {
                return this.verzekeringsPakketNaamField;
            }
            set {
                this.verzekeringsPakketNaamField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime IngangsDatum {
            get {
                return this.ingangsDatumField;
            }
            set {
                this.ingangsDatumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime EindDatum {
            get {
                return this.eindDatumField;
            }
            set {
                this.eindDatumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EindDatumSpecified {
            get {
                return this.eindDatumFieldSpecified;
            }
            set {
                this.eindDatumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int ResultaatCodeCOV {
            get {
                return this.resultaatCodeCOVField;
            }
            set {
                this.resultaatCodeCOVField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultaatCodeCOVSpecified {
            get {
                return this.resultaatCodeCOVFieldSpecified;
            }
            set {
                this.resultaatCodeCOVFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ei.vektis.nl")]
    public partial class RetourinfoCovType {
        
        private int volgnummerField;
        
        private int bSNField;
        
        private bool bSNFieldSpecified;
        
        private string patientNummerField;
        
        private System.DateTime geboortedatumField;
        
        private int geslachtField;
        
        private bool geslachtFieldSpecified;
        
        private string achternaamField;
        
        private string voorlettersField;
        
        private string voorvoegselField;
        
        private string postcodeField;
        
        private int huisnummerField;
        
        private bool huisnummerFieldSpecified;
        
        private string huisnummerToevoegingField;
        
        private string straatnaamField;
        
        private string woonplaatsField;
        
        private string landcodeField;
        
        private int zorgverlenerscodeHuisartsField;
        
        private bool zorgverlenerscodeHuisartsFieldSpecified;
        
        private int praktijkcodeHuisartsField;
        
        private bool praktijkcodeHuisartsFieldSpecified;
        
        private int resultaatcodeCOVField;
        
        private bool resultaatcodeCOVFieldSpecified;
        
        private VerzekeringType[] verzekeringField;
        
        /// <remarks/>
        public int Volgnummer {
            get {
                return this.volgnummerField;
            }
            set {
                this.volgnummerField = value;
            }
        }
        
        /// <remarks/>
        public int BSN {
            get {
                return this.bSNField;
            }
            set {
                this.bSNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BSNSpecified {
            get {
                return this.bSNFieldSpecified;
            }
            set {
                this.bSNFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string PatientNummer {
            get {
                return this.patientNummerField;
            }
            set {
                this.patientNummerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Geboortedatum {
            get {
                return this.geboortedatumField;
            }
            set {
                this.geboortedatumField = value;
            }
        }
        
        /// <remarks/>
        public int Geslacht {
            get {
                return this.geslachtField;
            }
            set {
                this.geslachtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GeslachtSpecified {
            get {
                return this.geslachtFieldSpecified;
            }
            set {
                this.geslachtFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string Achternaam {
            get {
                return this.achternaamField;
            }
            set {
                this.achternaamField = value;
            }
        }
        
        /// <remarks/>
        public string Voorletters {
            get {
                return this.voorlettersField;
            }
            set {
                this.voorlettersField = value;
            }
        }
        
        /// <remarks/>
        public string Voorvoegsel {
            get {
                return this.voorvoegselField;
            }
            set {
                this.voorvoegselField = value;
            }
        }
        
        /// <remarks/>
        public string Postcode {
            get {
                return this.postcodeField;
            }
            set {
                this.postcodeField = value;
            }
        }
        
        /// <remarks/>
        public int Huisnummer {
            get {
                return this.huisnummerField;
            }
            set {
                this.huisnummerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HuisnummerSpecified {
            get {
                return this.huisnummerFieldSpecified;
            }
            set {
                this.huisnummerFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string HuisnummerToevoeging {
            get {
                return this.huisnummerToevoegingField;
            }
            set {
                this.huisnummerToevoegingField = value;
            }
        }
        
        /// <remarks/>
        public string Straatnaam {
            get {
                return this.straatnaamField;
            }
            set {
                this.straatnaamField = value;
            }
        }
        
        /// <remarks/>
        public string Woonplaats {
            get {
                return this.woonplaatsField;
            }
            set {
                this.woonplaatsField = value;
            }
        }
        
        /// <remarks/>
        public string Landcode {
            get {
                return this.landcodeField;
            }
            set {
                this.landcodeField = value;
            }
        }
        
        /// <remarks/>
        public int ZorgverlenerscodeHuisarts {
            get {
                return this.zorgverlenerscodeHuisartsField;
            }
            set {
                this.zorgverlenerscodeHuisartsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZorgverlenerscodeHuisartsSpecified {
            get {
                return this.zorgverlenerscodeHuisartsFieldSpecified;
            }
            set {
                this.zorgverlenerscodeHuisartsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int PraktijkcodeHuisarts {
            get {
                return this.praktijkcodeHuisartsField;
            }
            set {
                this.praktijkcodeHuisartsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PraktijkcodeHuisartsSpecified {
            get {
                return this.praktijkcodeHuisartsFieldSpecified;
            }
            set {
                this.praktijkcodeHuisartsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int ResultaatcodeCOV {
            get {
                return this.resultaatcodeCOVField;
            }
            set {
                this.resultaatcodeCOVField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResultaatcodeCOVSpecified {
            get {
                return this.resultaatcodeCOVFieldSpecified;
            }
            set {
                this.resultaatcodeCOVFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Verzekering")]
        public VerzekeringType[] Verzekering {
            get {
                return this.verzekeringField;
            }
            set {
                this.verzekeringField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class controleerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal controleerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public RetourinfoCovType[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RetourinfoCovType[])(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
