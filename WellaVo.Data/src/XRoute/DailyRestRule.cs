namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class DailyRestRule : TransientVO {
        
        private int extendedDrivingPeriodField;
        
        private int firstSplitRestPeriodField;
        
        private int maximumPeriodBetweenEndOfDailyRestsField;
        
        private int numberOfExtendedDrivingPeriodsField;
        
        private int numberOfReducedRestPeriodsField;
        
        private int reducedRestPeriodField;
        
        private int regularDrivingPeriodField;
        
        private int regularRestPeriodField;
        
        private int secondSplitRestPeriodField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int extendedDrivingPeriod {
            get {
                return this.extendedDrivingPeriodField;
            }
            set {
                if ((this.extendedDrivingPeriodField.Equals(value) != true)) {
                    this.extendedDrivingPeriodField = value;
                    RaisePropertyChanged("extendedDrivingPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int firstSplitRestPeriod {
            get {
                return this.firstSplitRestPeriodField;
            }
            set {
                if ((this.firstSplitRestPeriodField.Equals(value) != true)) {
                    this.firstSplitRestPeriodField = value;
                    RaisePropertyChanged("firstSplitRestPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maximumPeriodBetweenEndOfDailyRests {
            get {
                return this.maximumPeriodBetweenEndOfDailyRestsField;
            }
            set {
                if ((this.maximumPeriodBetweenEndOfDailyRestsField.Equals(value) != true)) {
                    this.maximumPeriodBetweenEndOfDailyRestsField = value;
                    RaisePropertyChanged("maximumPeriodBetweenEndOfDailyRests");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfExtendedDrivingPeriods {
            get {
                return this.numberOfExtendedDrivingPeriodsField;
            }
            set {
                if ((this.numberOfExtendedDrivingPeriodsField.Equals(value) != true)) {
                    this.numberOfExtendedDrivingPeriodsField = value;
                    RaisePropertyChanged("numberOfExtendedDrivingPeriods");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfReducedRestPeriods {
            get {
                return this.numberOfReducedRestPeriodsField;
            }
            set {
                if ((this.numberOfReducedRestPeriodsField.Equals(value) != true)) {
                    this.numberOfReducedRestPeriodsField = value;
                    RaisePropertyChanged("numberOfReducedRestPeriods");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int reducedRestPeriod {
            get {
                return this.reducedRestPeriodField;
            }
            set {
                if ((this.reducedRestPeriodField.Equals(value) != true)) {
                    this.reducedRestPeriodField = value;
                    RaisePropertyChanged("reducedRestPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int regularDrivingPeriod {
            get {
                return this.regularDrivingPeriodField;
            }
            set {
                if ((this.regularDrivingPeriodField.Equals(value) != true)) {
                    this.regularDrivingPeriodField = value;
                    RaisePropertyChanged("regularDrivingPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int regularRestPeriod {
            get {
                return this.regularRestPeriodField;
            }
            set {
                if ((this.regularRestPeriodField.Equals(value) != true)) {
                    this.regularRestPeriodField = value;
                    RaisePropertyChanged("regularRestPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int secondSplitRestPeriod {
            get {
                return this.secondSplitRestPeriodField;
            }
            set {
                if ((this.secondSplitRestPeriodField.Equals(value) != true)) {
                    this.secondSplitRestPeriodField = value;
                    RaisePropertyChanged("secondSplitRestPeriod");
                }
            }
        }
    }
}
