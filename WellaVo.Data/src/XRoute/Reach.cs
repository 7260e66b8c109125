namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class Reach : TransientVO {
        
        private ReachInfo[] wrappedReachInfoField;
        
        private string additionalField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public ReachInfo[] wrappedReachInfo {
            get {
                return this.wrappedReachInfoField;
            }
            set {
                if ((object.Equals(this.wrappedReachInfo, value) != true)) {
                    this.wrappedReachInfoField = value;
                    this.RaisePropertyChanged("wrappedReachInfo");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string additional {
            get {
                return this.additionalField;
            }
            set {
                if ((object.Equals(this.additionalField, value) != true)) {
                    this.additionalField = value;
                    this.RaisePropertyChanged("additional");
                }
            }
        }
    }
}
