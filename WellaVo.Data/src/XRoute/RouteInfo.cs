namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class RouteInfo : TransientVO {
        
        private CommuterTravelTrend[] wrappedTravelTrendField;
        
        private int costField;
        
        private int distanceField;
        
        private bool hasViolationsField;

        private bool hasViolationsFieldSpecified;
        
        private int timeField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public CommuterTravelTrend[] wrappedTravelTrend {
            get {
                return this.wrappedTravelTrendField;
            }
            set {
                if ((object.Equals(this.wrappedTravelTrend, value) != true)) {
                    this.wrappedTravelTrendField = value;
                    this.RaisePropertyChanged("wrappedTravelTrend");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int cost {
            get {
                return this.costField;
            }
            set {
                if ((this.costField.Equals(value) != true)) {
                    this.costField = value;
                    this.RaisePropertyChanged("cost");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int distance {
            get {
                return this.distanceField;
            }
            set {
                if ((this.distanceField.Equals(value) != true)) {
                    this.distanceField = value;
                    this.RaisePropertyChanged("distance");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasViolations {
            get {
                return this.hasViolationsField;
            }
            set {
                if ((this.hasViolationsField.Equals(value) != true)) {
                    this.hasViolationsField = value;
                    this.RaisePropertyChanged("hasViolations");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hasViolationsSpecified {
            get {
                return this.hasViolationsFieldSpecified;
            }
            set {
                if ((this.hasViolationsFieldSpecified.Equals(value) != true)) {
                    this.hasViolationsFieldSpecified = value;
                    this.RaisePropertyChanged("hasViolationsSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int time {
            get {
                return this.timeField;
            }
            set {
                if ((this.timeField.Equals(value) != true)) {
                    this.timeField = value;
                    this.RaisePropertyChanged("time");
                }
            }
        }
    }
}
