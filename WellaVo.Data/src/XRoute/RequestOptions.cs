namespace WellaVo.Data.XRoute {
    using WellaVo.Data.XLocate;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class RequestOptions : TransientVO {
        
        private GeometryEncoding[] wrappedResponseGeometryField;
        
        private CoordFormat coordFormatField;
        
        private string profileField;
        
        private string profileXMLSnippetField;
        
        private string srIdField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public GeometryEncoding[] wrappedResponseGeometry {
            get {
                return this.wrappedResponseGeometryField;
            }
            set {
                if ((object.Equals(this.wrappedResponseGeometry, value) == true)) {
                    return;
                }
                this.wrappedResponseGeometryField = value;
                RaisePropertyChanged("wrappedResponseGeometry");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CoordFormat coordFormat {
            get {
                return this.coordFormatField;
            }
            set {
                if ((this.coordFormatField.Equals(value) != true)) {
                    this.coordFormatField = value;
                    RaisePropertyChanged("coordFormat");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string profile {
            get {
                return this.profileField;
            }
            set {
                if ((string.Equals(this.profileField, value) != true)) {
                    this.profileField = value;
                    RaisePropertyChanged("profile");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string profileXMLSnippet {
            get {
                return this.profileXMLSnippetField;
            }
            set {
                if ((string.Equals(this.profileXMLSnippetField, value) != true)) {
                    this.profileXMLSnippetField = value;
                    RaisePropertyChanged("profileXMLSnippet");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string srId {
            get {
                return this.srIdField;
            }
            set {
                if ((string.Equals(this.srIdField, value) != true)) {
                    this.srIdField = value;
                    RaisePropertyChanged("srId");
                }
            }
        }
    }
}
