namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class BreakIntervals : TransientVO {
        
        private Interval[] wrappedIntervalsField;
        
        private int breakPeriodField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public Interval[] wrappedIntervals {
            get {
                return this.wrappedIntervalsField;
            }
            set {
                if ((object.Equals(this.wrappedIntervals, value) == true)) {
                    return;
                }
                this.wrappedIntervalsField = value;
                RaisePropertyChanged("wrappedIntervals");
            }
        }
        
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
    }
}
