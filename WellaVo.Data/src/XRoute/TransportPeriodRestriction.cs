namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class TransportPeriodRestriction : TransientVO {
        
        private int destinationTourPointIndexField;
        
        private int maxPeriodBetweenServicesField;
        
        private int startTourPointIndexField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int destinationTourPointIndex {
            get {
                return this.destinationTourPointIndexField;
            }
            set {
                if ((this.destinationTourPointIndexField.Equals(value) != true)) {
                    this.destinationTourPointIndexField = value;
                    RaisePropertyChanged("destinationTourPointIndex");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maxPeriodBetweenServices {
            get {
                return this.maxPeriodBetweenServicesField;
            }
            set {
                if ((this.maxPeriodBetweenServicesField.Equals(value) != true)) {
                    this.maxPeriodBetweenServicesField = value;
                    RaisePropertyChanged("maxPeriodBetweenServices");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int startTourPointIndex {
            get {
                return this.startTourPointIndexField;
            }
            set {
                if ((this.startTourPointIndexField.Equals(value) != true)) {
                    this.startTourPointIndexField = value;
                    RaisePropertyChanged("startTourPointIndex");
                }
            }
        }
    }
}
