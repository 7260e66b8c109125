namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class BreakRuleAUS : TransientVO {
        
        private int breakPeriodField;
        
        private int observationPeriodForFourBreaksField;
        
        private int observationPeriodForOneBreakField;
        
        private int observationPeriodForTwoBreaksField;
        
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
        public int observationPeriodForFourBreaks {
            get {
                return this.observationPeriodForFourBreaksField;
            }
            set {
                if ((this.observationPeriodForFourBreaksField.Equals(value) != true)) {
                    this.observationPeriodForFourBreaksField = value;
                    RaisePropertyChanged("observationPeriodForFourBreaks");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int observationPeriodForOneBreak {
            get {
                return this.observationPeriodForOneBreakField;
            }
            set {
                if ((this.observationPeriodForOneBreakField.Equals(value) != true)) {
                    this.observationPeriodForOneBreakField = value;
                    RaisePropertyChanged("observationPeriodForOneBreak");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int observationPeriodForTwoBreaks {
            get {
                return this.observationPeriodForTwoBreaksField;
            }
            set {
                if ((this.observationPeriodForTwoBreaksField.Equals(value) != true)) {
                    this.observationPeriodForTwoBreaksField = value;
                    RaisePropertyChanged("observationPeriodForTwoBreaks");
                }
            }
        }
    }
}
