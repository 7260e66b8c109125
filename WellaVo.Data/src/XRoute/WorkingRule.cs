namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class WorkingRule : TransientVO {
        
        private int breakPeriodField;
        
        private int dailyRestPeriodField;
        
        private int extendedBreakPeriodField;
        
        private int maxWorkingPeriodPerWeekField;
        
        private int maxWorkingPeriodWithoutBreakField;
        
        private int maxWorkingPeriodWithoutDailyRestField;
        
        private int maxWorkingPeriodWithoutExtendedBreakField;
        
        private int minPartialBreakLengthField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int breakPeriod {
            get {
                return this.breakPeriodField;
            }
            set {
                if ((this.breakPeriodField.Equals(value) != true)) {
                    this.breakPeriodField = value;
                    RaisePropertyChanged("breakPeriod");
                }
            }
        }
        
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
        public int extendedBreakPeriod {
            get {
                return this.extendedBreakPeriodField;
            }
            set {
                if ((this.extendedBreakPeriodField.Equals(value) != true)) {
                    this.extendedBreakPeriodField = value;
                    RaisePropertyChanged("extendedBreakPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maxWorkingPeriodPerWeek {
            get {
                return this.maxWorkingPeriodPerWeekField;
            }
            set {
                if ((this.maxWorkingPeriodPerWeekField.Equals(value) != true)) {
                    this.maxWorkingPeriodPerWeekField = value;
                    RaisePropertyChanged("maxWorkingPeriodPerWeek");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maxWorkingPeriodWithoutBreak {
            get {
                return this.maxWorkingPeriodWithoutBreakField;
            }
            set {
                if ((this.maxWorkingPeriodWithoutBreakField.Equals(value) != true)) {
                    this.maxWorkingPeriodWithoutBreakField = value;
                    RaisePropertyChanged("maxWorkingPeriodWithoutBreak");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maxWorkingPeriodWithoutDailyRest {
            get {
                return this.maxWorkingPeriodWithoutDailyRestField;
            }
            set {
                if ((this.maxWorkingPeriodWithoutDailyRestField.Equals(value) != true)) {
                    this.maxWorkingPeriodWithoutDailyRestField = value;
                    RaisePropertyChanged("maxWorkingPeriodWithoutDailyRest");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maxWorkingPeriodWithoutExtendedBreak {
            get {
                return this.maxWorkingPeriodWithoutExtendedBreakField;
            }
            set {
                if ((this.maxWorkingPeriodWithoutExtendedBreakField.Equals(value) != true)) {
                    this.maxWorkingPeriodWithoutExtendedBreakField = value;
                    RaisePropertyChanged("maxWorkingPeriodWithoutExtendedBreak");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int minPartialBreakLength {
            get {
                return this.minPartialBreakLengthField;
            }
            set {
                if ((this.minPartialBreakLengthField.Equals(value) != true)) {
                    this.minPartialBreakLengthField = value;
                    RaisePropertyChanged("minPartialBreakLength");
                }
            }
        }
    }
}
