namespace WellaVo.Data.XRoute {
    using WellaVo.Data.XLocate;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class IsochroneInfo : TransientVO {
        
        private IsochroneSegment isoSegmentsField;
        
        private LineString polysField;
        
        private int horizonField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public IsochroneSegment isoSegments {
            get {
                return this.isoSegmentsField;
            }
            set {
                if ((object.Equals(this.isoSegments, value) != true)) {
                    this.isoSegmentsField = value;
                    this.RaisePropertyChanged("isoSegments");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public LineString polys {
            get {
                return this.polysField;
            }
            set {
                if ((object.Equals(this.polys, value) != true)) {
                    this.polysField = value;
                    this.RaisePropertyChanged("polys");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int horizon {
            get {
                return this.horizonField;
            }
            set {
                if ((this.horizonField.Equals(value) != true)) {
                    this.horizonField = value;
                    this.RaisePropertyChanged("horizon");
                }
            }
        }
    }
}
