namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class TourOptions : TransientVO {
        
        private DriverSettings driverSettingsField;
        
        private Interval[] wrappedOperatingIntervalsField;
        
        private RegulationsBase regulationsField;
        
        private TourRestrictions tourRestrictionsField;
        
        private bool restrictToSingleOperatingIntervalField;
        
        private int startIntervalLengthField;

        private bool startIntervalLengthFieldSpecified;
        
        private string useCaseField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public DriverSettings driverSettings {
            get {
                return this.driverSettingsField;
            }
            set {
                if ((object.Equals(this.driverSettings, value) != true)) {
                    this.driverSettingsField = value;
                    this.RaisePropertyChanged("driverSettings");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        public Interval[] wrappedOperatingIntervals {
            get {
                return this.wrappedOperatingIntervalsField;
            }
            set {
                if ((object.Equals(this.wrappedOperatingIntervals, value) != true)) {
                    this.wrappedOperatingIntervalsField = value;
                    this.RaisePropertyChanged("wrappedOperatingIntervals");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public RegulationsBase regulations {
            get {
                return this.regulationsField;
            }
            set {
                if ((object.Equals(this.regulations, value) != true)) {
                    this.regulationsField = value;
                    this.RaisePropertyChanged("regulations");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public TourRestrictions tourRestrictions {
            get {
                return this.tourRestrictionsField;
            }
            set {
                if ((object.Equals(this.tourRestrictions, value) != true)) {
                    this.tourRestrictionsField = value;
                    this.RaisePropertyChanged("tourRestrictions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool restrictToSingleOperatingInterval {
            get {
                return this.restrictToSingleOperatingIntervalField;
            }
            set {
                if ((this.restrictToSingleOperatingIntervalField.Equals(value) != true)) {
                    this.restrictToSingleOperatingIntervalField = value;
                    this.RaisePropertyChanged("restrictToSingleOperatingInterval");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int startIntervalLength {
            get {
                return this.startIntervalLengthField;
            }
            set {
                if ((this.startIntervalLengthField.Equals(value) != true)) {
                    this.startIntervalLengthField = value;
                    this.RaisePropertyChanged("startIntervalLength");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool startIntervalLengthSpecified {
            get {
                return this.startIntervalLengthFieldSpecified;
            }
            set {
                if ((this.startIntervalLengthFieldSpecified.Equals(value) != true)) {
                    this.startIntervalLengthFieldSpecified = value;
                    this.RaisePropertyChanged("startIntervalLengthSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string useCase {
            get {
                return this.useCaseField;
            }
            set {
                if ((object.Equals(this.useCaseField, value) != true)) {
                    this.useCaseField = value;
                    this.RaisePropertyChanged("useCase");
                }
            }
        }
    }
}
