namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ExpansionDescription : TransientVO {
        
        private int[] wrappedHorizonsField;
        
        private ExpansionType expansionTypeField;

        [System.Xml.Serialization.XmlArrayItemAttribute("Int", Namespace="http://wrappertypes.service.jabba.ptvag.com", IsNullable=false)]
        [System.Xml.Serialization.XmlArray(IsNullable=true, Order=0)]
        public int[] wrappedHorizons {
            get {
                return this.wrappedHorizonsField;
            }
            set {
                if ((object.Equals(this.wrappedHorizons, value) != true)) {
                    this.wrappedHorizonsField = value;
                    this.RaisePropertyChanged("wrappedHorizons");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ExpansionType expansionType {
            get {
                return this.expansionTypeField;
            }
            set {
                if ((this.expansionTypeField.Equals(value) != true)) {
                    this.expansionTypeField = value;
                    this.RaisePropertyChanged("expansionType");
                }
            }
        }
    }
}
