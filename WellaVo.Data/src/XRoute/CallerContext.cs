namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://baseservices.service.jabba.ptvag.com")]
    public partial class CallerContext : TransientVO {
        
        private CallerContextProperty[] wrappedPropertiesField;
        
        private string log1Field;
        
        private string log2Field;
        
        private string log3Field;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public CallerContextProperty[] wrappedProperties {
            get {
                return this.wrappedPropertiesField;
            }
            set {
                if ((object.Equals(this.wrappedProperties, value) == true)) {
                    return;
                }
                this.wrappedPropertiesField = value;
                RaisePropertyChanged("wrappedProperties");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string log1 {
            get {
                return this.log1Field;
            }
            set {
                if ((string.Equals(this.log1Field, value) != true)) {
                    this.log1Field = value;
                    RaisePropertyChanged("log1");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string log2 {
            get {
                return this.log2Field;
            }
            set {
                if ((string.Equals(this.log2Field, value) != true)) {
                    this.log2Field = value;
                    RaisePropertyChanged("log2");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string log3 {
            get {
                return this.log3Field;
            }
            set {
                if ((string.Equals(this.log3Field, value) != true)) {
                    this.log3Field = value;
                    RaisePropertyChanged("log3");
                }
            }
        }
    }
}
