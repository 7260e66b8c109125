namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class DriverRegulations : RegulationsBase {
        
        private BreakIntervals breakIntervalsField;
        
        private BreakRule breakRuleField;
        
        private DailyRestRule dailyRestRuleField;
        
        private WeeklyRestRule weeklyRestRuleField;
        
        private WorkingRule workingRuleField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public BreakIntervals breakIntervals {
            get {
                return this.breakIntervalsField;
            }
            set {
                if ((object.Equals(this.breakIntervalsField, value) == true)) {
                    return;
                }
                this.breakIntervalsField = value;
                RaisePropertyChanged("breakIntervals");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public BreakRule breakRule {
            get {
                return this.breakRuleField;
            }
            set {
                if ((object.Equals(this.breakRuleField, value) == true)) {
                    return;
                }
                this.breakRuleField = value;
                RaisePropertyChanged("breakRule");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2, IsNullable=true)]
        public DailyRestRule dailyRestRule {
            get {
                return this.dailyRestRuleField;
            }
            set {
                if ((object.Equals(this.dailyRestRuleField, value) == true)) {
                    return;
                }
                this.dailyRestRuleField = value;
                RaisePropertyChanged("dailyRestRule");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3, IsNullable=true)]
        public WeeklyRestRule weeklyRestRule {
            get {
                return this.weeklyRestRuleField;
            }
            set {
                if ((object.Equals(this.weeklyRestRuleField, value) == true)) {
                    return;
                }
                this.weeklyRestRuleField = value;
                RaisePropertyChanged("weeklyRestRule");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4, IsNullable=true)]
        public WorkingRule workingRule {
            get {
                return this.workingRuleField;
            }
            set {
                if ((object.Equals(this.workingRuleField, value) == true)) {
                    return;
                }
                this.workingRuleField = value;
                RaisePropertyChanged("workingRule");
            }
        }
    }
}
