namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class TourRestrictions : TransientVO {
        
        private TransportPeriodRestriction[] wrappedTransportPeriodRestrictionsField;
        
        private int maxTourPeriodField;
        
        private bool maxTourPeriodFieldSpecified;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public TransportPeriodRestriction[] wrappedTransportPeriodRestrictions {
            get {
                return this.wrappedTransportPeriodRestrictionsField;
            }
            set {
                if ((object.Equals(this.wrappedTransportPeriodRestrictions, value) == true)) {
                    return;
                }
                this.wrappedTransportPeriodRestrictionsField = value;
                RaisePropertyChanged("wrappedTransportPeriodRestrictions");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maxTourPeriod {
            get {
                return this.maxTourPeriodField;
            }
            set {
                if ((this.maxTourPeriodField.Equals(value) != true)) {
                    this.maxTourPeriodField = value;
                    RaisePropertyChanged("maxTourPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxTourPeriodSpecified {
            get {
                return this.maxTourPeriodFieldSpecified;
            }
            set {
                if ((this.maxTourPeriodFieldSpecified.Equals(value) != true)) {
                    this.maxTourPeriodFieldSpecified = value;
                    RaisePropertyChanged("maxTourPeriodSpecified");
                }
            }
        }
    }
}
