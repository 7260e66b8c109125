namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class CommuterTravelTrend : TransientVO {
        
        private System.DateTime departureTimeField;
        
        private bool departureTimeFieldSpecified;
        
        private int travelTimeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime departureTime {
            get {
                return this.departureTimeField;
            }
            set {
                if ((this.departureTimeField.Equals(value) != true)) {
                    this.departureTimeField = value;
                    this.RaisePropertyChanged("departureTime");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool departureTimeSpecified {
            get {
                return this.departureTimeFieldSpecified;
            }
            set {
                if ((this.departureTimeFieldSpecified.Equals(value) != true)) {
                    this.departureTimeFieldSpecified = value;
                    this.RaisePropertyChanged("departureTimeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int travelTime {
            get {
                return this.travelTimeField;
            }
            set {
                if ((this.travelTimeField.Equals(value) != true)) {
                    this.travelTimeField = value;
                    this.RaisePropertyChanged("travelTime");
                }
            }
        }
    }
}
