namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class WeeklyRestRule : TransientVO {
        
        private int maximumBiweeklyDrivingPeriodField;
        
        private int maximumPeriodBetweenWeeklyRestsField;
        
        private int maximumWeeklyDrivingPeriodField;
        
        private int weeklyRestPeriodField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maximumBiweeklyDrivingPeriod {
            get {
                return this.maximumBiweeklyDrivingPeriodField;
            }
            set {
                if ((this.maximumBiweeklyDrivingPeriodField.Equals(value) != true)) {
                    this.maximumBiweeklyDrivingPeriodField = value;
                    RaisePropertyChanged("maximumBiweeklyDrivingPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maximumPeriodBetweenWeeklyRests {
            get {
                return this.maximumPeriodBetweenWeeklyRestsField;
            }
            set {
                if ((this.maximumPeriodBetweenWeeklyRestsField.Equals(value) != true)) {
                    this.maximumPeriodBetweenWeeklyRestsField = value;
                    RaisePropertyChanged("maximumPeriodBetweenWeeklyRests");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maximumWeeklyDrivingPeriod {
            get {
                return this.maximumWeeklyDrivingPeriodField;
            }
            set {
                if ((this.maximumWeeklyDrivingPeriodField.Equals(value) != true)) {
                    this.maximumWeeklyDrivingPeriodField = value;
                    RaisePropertyChanged("maximumWeeklyDrivingPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int weeklyRestPeriod {
            get {
                return this.weeklyRestPeriodField;
            }
            set {
                if ((this.weeklyRestPeriodField.Equals(value) != true)) {
                    this.weeklyRestPeriodField = value;
                    RaisePropertyChanged("weeklyRestPeriod");
                }
            }
        }
    }
}
