namespace BeterSysUtil {
    using System;
    using System.ComponentModel;


    /// <summary>
    /// Event data of ControleerCompletedEventHandler: the answer of an asynchronous Controleer call.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ControleerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal ControleerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public ControleerResponseType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ControleerResponseType)(this.results[0]));
            }
        }
    }
}
