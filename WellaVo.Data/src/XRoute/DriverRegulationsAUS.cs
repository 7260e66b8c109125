namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class DriverRegulationsAUS : RegulationsBase {
        
        private BreakRuleAUS breakRuleField;
        
        private DailyRestRuleAUS dailyRestRuleField;
        
        private WeeklyRestRuleAUS weeklyRestRuleField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public BreakRuleAUS breakRule {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public DailyRestRuleAUS dailyRestRule {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2, IsNullable=true)]
        public WeeklyRestRuleAUS weeklyRestRule {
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
    }
}
