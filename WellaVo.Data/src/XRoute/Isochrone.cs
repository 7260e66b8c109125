namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class Isochrone : TransientVO {
        
        private IsochroneInfo[] wrappedIsochronesField;
        
        private string additionalField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public IsochroneInfo[] wrappedIsochrones {
            get {
                return this.wrappedIsochronesField;
            }
            set {
                if ((object.Equals(this.wrappedIsochrones, value) != true)) {
                    this.wrappedIsochronesField = value;
                    this.RaisePropertyChanged("wrappedIsochrones");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string additional {
            get {
                return this.additionalField;
            }
            set {
                if ((object.Equals(this.additionalField, value) != true)) {
                    this.additionalField = value;
                    this.RaisePropertyChanged("additional");
                }
            }
        }
    }
}
