namespace WellaVo.Data.XRoute {
    using WellaVo.Data.XLocate;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ReachableObjectDescr : TransientVO {
        
        private Point coordField;
        
        private string idField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public Point coord {
            get {
                return this.coordField;
            }
            set {
                if ((object.Equals(this.coord, value) != true)) {
                    this.coordField = value;
                    this.RaisePropertyChanged("coord");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                if ((object.Equals(this.idField, value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("id");
                }
            }
        }
    }
}
