namespace BeterSysUtil.vz801802Production {
    using System;
    using System.Xml.Serialization;


    /// <summary>
    /// Request of the COV check: the searches (Zoekopdracht) to be answered, one result each.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/messages")]
    public partial class ControleerRequestType {

        private global::BeterSysUtil.Zoekopdracht[] zoekopdrachtenField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types", IsNullable=false)]
        public global::BeterSysUtil.Zoekopdracht[] Zoekopdrachten {
            get {
                return this.zoekopdrachtenField;
            }
            set {
                this.zoekopdrachtenField = value;
            }
        }
    }
}
