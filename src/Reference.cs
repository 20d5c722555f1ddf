namespace BeterSysUtil {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
    public enum Geslacht {
        
        /// <remarks/>
        Man,
        
        /// <remarks/>
        Vrouw,
        
        /// <remarks/>
        Onbekend,
        
        /// <remarks/>
        NietGespecificeerd,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
    public enum RetourberichtresultaatType {
        
        /// <remarks/>
        GeenZoekopdrachten,
        
        /// <remarks/>
        MeerDan20Zoekopdrachten,
        
        /// <remarks/>
        VerzoekAkkoord,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
    public enum SoortVerzekering {
        
        /// <remarks/>
        Aanvullend,
        
        /// <remarks/>
        AanvullendPlusTand,
        
        /// <remarks/>
        AWBZ,
        
        /// <remarks/>
        Basis,
        
        /// <remarks/>
        Hoofdverzekering,
        
        /// <remarks/>
        Tand,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
    public enum VerzekerderesultaatType {
        
        /// <remarks/>
        ActieveVerzekeringen,
        
        /// <remarks/>
        DubbeleActieveVerzekeringenGevonden,
        
        /// <remarks/>
        InactieveVerzekeringen,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
    public enum VerzekeringresultaatType {
        
        /// <remarks/>
        Actief,
        
        /// <remarks/>
        Inactief,
        
        /// <remarks/>
        NietGeautoriseerdVoorZorgverzekeraar,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.vecozo.nl/VZ801802/v1/types")]
    public enum ZoekresultaatType {
        
        /// <remarks/>
        BsnOnbekend,
        
        /// <remarks/>
        BsnVoldoetNietAanElfProef,
        
        /// <remarks/>
        CombinatieBsnGeboortedatumOnbekend,
        
        /// <remarks/>
        GeenGeldigZoekpad,
        
        /// <remarks/>
        Gevonden,
        
        /// <remarks/>
        GevondenPeildatumInToekomst,
        
        /// <remarks/>
        MeerdereZoekpadenOpgegeven,
        
        /// <remarks/>
        MeerderePersonenGevonden,
        
        /// <remarks/>
        NietGevonden,
        
        /// <remarks/>
        Peildatum2JaarOfOuder,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    public delegate void ControleerCompletedEventHandler(object sender, ControleerCompletedEventArgs e);
}
