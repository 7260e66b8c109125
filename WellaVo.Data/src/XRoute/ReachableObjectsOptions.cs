namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ReachableObjectsOptions : TransientVO {
        
        private ReachableObjectDescr[] wrappedAdditionalObjectsField;
        
        private ExpansionDescription expansionDescField;
        
        private int boundingBoxCountField;

        private bool boundingBoxCountFieldSpecified;
        
        private string geodatasourceLayerField;
        
        private LinkType linkTypeField;
        
        private RoutingDirectionType routingDirectionField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public ReachableObjectDescr[] wrappedAdditionalObjects {
            get {
                return this.wrappedAdditionalObjectsField;
            }
            set {
                if ((object.Equals(this.wrappedAdditionalObjects, value) != true)) {
                    this.wrappedAdditionalObjectsField = value;
                    this.RaisePropertyChanged("wrappedAdditionalObjects");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public ExpansionDescription expansionDesc {
            get {
                return this.expansionDescField;
            }
            set {
                if ((object.Equals(this.expansionDesc, value) != true)) {
                    this.expansionDescField = value;
                    this.RaisePropertyChanged("expansionDesc");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int boundingBoxCount {
            get {
                return this.boundingBoxCountField;
            }
            set {
                if ((this.boundingBoxCountField.Equals(value) != true)) {
                    this.boundingBoxCountField = value;
                    this.RaisePropertyChanged("boundingBoxCount");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool boundingBoxCountSpecified {
            get {
                return this.boundingBoxCountFieldSpecified;
            }
            set {
                if ((this.boundingBoxCountFieldSpecified.Equals(value) != true)) {
                    this.boundingBoxCountFieldSpecified = value;
                    this.RaisePropertyChanged("boundingBoxCountSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string geodatasourceLayer {
            get {
                return this.geodatasourceLayerField;
            }
            set {
                if ((object.Equals(this.geodatasourceLayerField, value) != true)) {
                    this.geodatasourceLayerField = value;
                    this.RaisePropertyChanged("geodatasourceLayer");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LinkType linkType {
            get {
                return this.linkTypeField;
            }
            set {
                if ((this.linkTypeField.Equals(value) != true)) {
                    this.linkTypeField = value;
                    this.RaisePropertyChanged("linkType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RoutingDirectionType routingDirection {
            get {
                return this.routingDirectionField;
            }
            set {
                if ((this.routingDirectionField.Equals(value) != true)) {
                    this.routingDirectionField = value;
                    this.RaisePropertyChanged("routingDirection");
                }
            }
        }
    }
}
