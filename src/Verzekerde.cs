namespace BeterSysUtil {
    using System;
    using System.Xml.Serialization;


    /// <summary>
    /// The insured person found by a COV search: name data, BSN, gender code and the policies.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
    public partial class Verzekerde {

        private System.Nullable<int> bsnField;

        private bool bsnFieldSpecified;

        private string achternaam1Field;

        private string voorvoegsel1Field;

        private string achternaam2Field;

        private string voorvoegsel2Field;

        private string voorlettersField;

        private short codeGeslachtField;

        private Verzekering[] verzekeringenField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Bsn {
            get {
                return this.bsnField;
            }
            set {
                this.bsnField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BsnSpecified {
            get {
                return this.bsnFieldSpecified;
            }
            set {
                this.bsnFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Achternaam1 {
            get {
                return this.achternaam1Field;
            }
            set {
                this.achternaam1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Voorvoegsel1 {
            get {
                return this.voorvoegsel1Field;
            }
            set {
                this.voorvoegsel1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Achternaam2 {
            get {
                return this.achternaam2Field;
            }
            set {
                this.achternaam2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Voorvoegsel2 {
            get {
                return this.voorvoegsel2Field;
            }
            set {
                this.voorvoegsel2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Voorletters {
            get {
                return this.voorlettersField;
            }
            set {
                this.voorlettersField = value;
            }
        }

        /// <remarks/>
        public short CodeGeslacht {
            get {
                return this.codeGeslachtField;
            }
            set {
                this.codeGeslachtField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Verzekering[] Verzekeringen {
            get {
                return this.verzekeringenField;
            }
            set {
                this.verzekeringenField = value;
            }
        }
    }
}
