namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class Interval : TransientVO {
        
        private System.DateTime fromField;
        
        private bool fromFieldSpecified;
        
        private System.DateTime tillField;
        
        private bool tillFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime from {
            get {
                return this.fromField;
            }
            set {
                if ((this.fromField.Equals(value) != true)) {
                    this.fromField = value;
                    RaisePropertyChanged("from");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fromSpecified {
            get {
                return this.fromFieldSpecified;
            }
            set {
                if ((this.fromFieldSpecified.Equals(value) != true)) {
                    this.fromFieldSpecified = value;
                    RaisePropertyChanged("fromSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime till {
            get {
                return this.tillField;
            }
            set {
                if ((this.tillField.Equals(value) != true)) {
                    this.tillField = value;
                    RaisePropertyChanged("till");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tillSpecified {
            get {
                return this.tillFieldSpecified;
            }
            set {
                if ((this.tillFieldSpecified.Equals(value) != true)) {
                    this.tillFieldSpecified = value;
                    RaisePropertyChanged("tillSpecified");
                }
            }
        }
    }
}
