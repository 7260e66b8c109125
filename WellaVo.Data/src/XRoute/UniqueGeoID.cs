namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class UniqueGeoID : TransientVO {
        
        private int iuCodeField;
        
        private int nField;
        
        private long tIDField;
        
        private int xOffField;
        
        private int yOffField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iuCode {
            get {
                return this.iuCodeField;
            }
            set {
                if ((this.iuCodeField.Equals(value) != true)) {
                    this.iuCodeField = value;
                    this.RaisePropertyChanged("iuCode");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int n {
            get {
                return this.nField;
            }
            set {
                if ((this.nField.Equals(value) != true)) {
                    this.nField = value;
                    this.RaisePropertyChanged("n");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long tID {
            get {
                return this.tIDField;
            }
            set {
                if ((this.tIDField.Equals(value) != true)) {
                    this.tIDField = value;
                    this.RaisePropertyChanged("tID");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int xOff {
            get {
                return this.xOffField;
            }
            set {
                if ((this.xOffField.Equals(value) != true)) {
                    this.xOffField = value;
                    this.RaisePropertyChanged("xOff");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int yOff {
            get {
                return this.yOffField;
            }
            set {
                if ((this.yOffField.Equals(value) != true)) {
                    this.yOffField = value;
                    this.RaisePropertyChanged("yOff");
                }
            }
        }
    }
}
