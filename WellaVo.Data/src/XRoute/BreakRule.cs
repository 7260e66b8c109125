namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class BreakRule : TransientVO {
        
        private int breakPeriod1Field;
        
        private int breakPeriod2Field;
        
        private int drivingPeriodField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int breakPeriod1 {
            get {
                return this.breakPeriod1Field;
            }
            set {
                if ((this.breakPeriod1Field.Equals(value) != true)) {
                    this.breakPeriod1Field = value;
                    RaisePropertyChanged("breakPeriod1");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int breakPeriod2 {
            get {
                return this.breakPeriod2Field;
            }
            set {
                if ((this.breakPeriod2Field.Equals(value) != true)) {
                    this.breakPeriod2Field = value;
                    RaisePropertyChanged("breakPeriod2");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int drivingPeriod {
            get {
                return this.drivingPeriodField;
            }
            set {
                if ((this.drivingPeriodField.Equals(value) != true)) {
                    this.drivingPeriodField = value;
                    RaisePropertyChanged("drivingPeriod");
                }
            }
        }
    }
}
