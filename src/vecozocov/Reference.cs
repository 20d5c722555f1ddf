namespace BeterSysUtil.vecozocov {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void controleerCompletedEventHandler(object sender, controleerCompletedEventArgs e);
}
