namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class DailyRestRuleAUS : TransientVO {
        
        private int dailyRestPeriodField;
        
        private int maximumDailyWorkingPeriodField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int dailyRestPeriod {
            get {
                return this.dailyRestPeriodField;
            }
            set {
                if ((this.dailyRestPeriodField.Equals(value) != true)) {
                    this.dailyRestPeriodField = value;
                    RaisePropertyChanged("dailyRestPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maximumDailyWorkingPeriod {
            get {
                return this.maximumDailyWorkingPeriodField;
            }
            set {
                if ((this.maximumDailyWorkingPeriodField.Equals(value) != true)) {
                    this.maximumDailyWorkingPeriodField = value;
                    RaisePropertyChanged("maximumDailyWorkingPeriod");
                }
            }
        }
    }
}
