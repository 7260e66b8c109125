namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class DriverSettings : TransientVO {
        
        private bool breakRuleAUSDisabledField;
        
        private bool breakRuleAUSDisabledFieldSpecified;
        
        private bool breakRuleDisabledField;

        private bool breakRuleDisabledFieldSpecified;
        
        private bool dailyRestRuleAUSDisabledField;

        private bool dailyRestRuleAUSDisabledFieldSpecified;
        
        private bool dailyRestRuleDisabledField;

        private bool dailyRestRuleDisabledFieldSpecified;
        
        private string remainingPeriodsField;
        
        private bool weeklyRestRuleAUSDisabledField;

        private bool weeklyRestRuleAUSDisabledFieldSpecified;
        
        private bool weeklyRestRuleDisabledField;

        private bool weeklyRestRuleDisabledFieldSpecified;
        
        private bool workingRuleDisabledField;

        private bool workingRuleDisabledFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool breakRuleAUSDisabled {
            get {
                return this.breakRuleAUSDisabledField;
            }
            set {
                if ((this.breakRuleAUSDisabledField.Equals(value) != true)) {
                    this.breakRuleAUSDisabledField = value;
                    this.RaisePropertyChanged("breakRuleAUSDisabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool breakRuleAUSDisabledSpecified {
            get {
                return this.breakRuleAUSDisabledFieldSpecified;
            }
            set {
                if ((this.breakRuleAUSDisabledFieldSpecified.Equals(value) != true)) {
                    this.breakRuleAUSDisabledFieldSpecified = value;
                    this.RaisePropertyChanged("breakRuleAUSDisabledSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool breakRuleDisabled {
            get {
                return this.breakRuleDisabledField;
            }
            set {
                if ((this.breakRuleDisabledField.Equals(value) != true)) {
                    this.breakRuleDisabledField = value;
                    this.RaisePropertyChanged("breakRuleDisabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool breakRuleDisabledSpecified {
            get {
                return this.breakRuleDisabledFieldSpecified;
            }
            set {
                if ((this.breakRuleDisabledFieldSpecified.Equals(value) != true)) {
                    this.breakRuleDisabledFieldSpecified = value;
                    this.RaisePropertyChanged("breakRuleDisabledSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool dailyRestRuleAUSDisabled {
            get {
                return this.dailyRestRuleAUSDisabledField;
            }
            set {
                if ((this.dailyRestRuleAUSDisabledField.Equals(value) != true)) {
                    this.dailyRestRuleAUSDisabledField = value;
                    this.RaisePropertyChanged("dailyRestRuleAUSDisabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dailyRestRuleAUSDisabledSpecified {
            get {
                return this.dailyRestRuleAUSDisabledFieldSpecified;
            }
            set {
                if ((this.dailyRestRuleAUSDisabledFieldSpecified.Equals(value) != true)) {
                    this.dailyRestRuleAUSDisabledFieldSpecified = value;
                    this.RaisePropertyChanged("dailyRestRuleAUSDisabledSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool dailyRestRuleDisabled {
            get {
                return this.dailyRestRuleDisabledField;
            }
            set {
                if ((this.dailyRestRuleDisabledField.Equals(value) != true)) {
                    this.dailyRestRuleDisabledField = value;
                    this.RaisePropertyChanged("dailyRestRuleDisabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dailyRestRuleDisabledSpecified {
            get {
                return this.dailyRestRuleDisabledFieldSpecified;
            }
            set {
                if ((this.dailyRestRuleDisabledFieldSpecified.Equals(value) != true)) {
                    this.dailyRestRuleDisabledFieldSpecified = value;
                    this.RaisePropertyChanged("dailyRestRuleDisabledSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string remainingPeriods {
            get {
                return this.remainingPeriodsField;
            }
            set {
                if ((object.Equals(this.remainingPeriodsField, value) != true)) {
                    this.remainingPeriodsField = value;
                    this.RaisePropertyChanged("remainingPeriods");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool weeklyRestRuleAUSDisabled {
            get {
                return this.weeklyRestRuleAUSDisabledField;
            }
            set {
                if ((this.weeklyRestRuleAUSDisabledField.Equals(value) != true)) {
                    this.weeklyRestRuleAUSDisabledField = value;
                    this.RaisePropertyChanged("weeklyRestRuleAUSDisabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool weeklyRestRuleAUSDisabledSpecified {
            get {
                return this.weeklyRestRuleAUSDisabledFieldSpecified;
            }
            set {
                if ((this.weeklyRestRuleAUSDisabledFieldSpecified.Equals(value) != true)) {
                    this.weeklyRestRuleAUSDisabledFieldSpecified = value;
                    this.RaisePropertyChanged("weeklyRestRuleAUSDisabledSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool weeklyRestRuleDisabled {
            get {
                return this.weeklyRestRuleDisabledField;
            }
            set {
                if ((this.weeklyRestRuleDisabledField.Equals(value) != true)) {
                    this.weeklyRestRuleDisabledField = value;
                    this.RaisePropertyChanged("weeklyRestRuleDisabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool weeklyRestRuleDisabledSpecified {
            get {
                return this.weeklyRestRuleDisabledFieldSpecified;
            }
            set {
                if ((this.weeklyRestRuleDisabledFieldSpecified.Equals(value) != true)) {
                    this.weeklyRestRuleDisabledFieldSpecified = value;
                    this.RaisePropertyChanged("weeklyRestRuleDisabledSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool workingRuleDisabled {
            get {
                return this.workingRuleDisabledField;
            }
            set {
                if ((this.workingRuleDisabledField.Equals(value) != true)) {
                    this.workingRuleDisabledField = value;
                    this.RaisePropertyChanged("workingRuleDisabled");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool workingRuleDisabledSpecified {
            get {
                return this.workingRuleDisabledFieldSpecified;
            }
            set {
                if ((this.workingRuleDisabledFieldSpecified.Equals(value) != true)) {
                    this.workingRuleDisabledFieldSpecified = value;
                    this.RaisePropertyChanged("workingRuleDisabledSpecified");
                }
            }
        }
    }
}
