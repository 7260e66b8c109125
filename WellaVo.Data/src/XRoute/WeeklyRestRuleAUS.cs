namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class WeeklyRestRuleAUS : TransientVO {
        
        private int maximumWeeklyWorkingPeriodField;
        
        private int weeklyRestPeriodField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maximumWeeklyWorkingPeriod {
            get {
                return this.maximumWeeklyWorkingPeriodField;
            }
            set {
                if ((this.maximumWeeklyWorkingPeriodField.Equals(value) != true)) {
                    this.maximumWeeklyWorkingPeriodField = value;
                    RaisePropertyChanged("maximumWeeklyWorkingPeriod");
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
