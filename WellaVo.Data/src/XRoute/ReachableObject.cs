namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ReachableObject : TransientVO {
        
        private UniqueGeoID branchNodeField;
        
        private ReachableObjectDescr objectField;
        
        private RouteInfo routeInfoField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public UniqueGeoID branchNode {
            get {
                return this.branchNodeField;
            }
            set {
                if ((object.Equals(this.branchNode, value) != true)) {
                    this.branchNodeField = value;
                    this.RaisePropertyChanged("branchNode");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public ReachableObjectDescr @object {
            get {
                return this.objectField;
            }
            set {
                if ((object.Equals(this.@object, value) != true)) {
                    this.objectField = value;
                    this.RaisePropertyChanged("object");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public RouteInfo routeInfo {
            get {
                return this.routeInfoField;
            }
            set {
                if ((object.Equals(this.routeInfo, value) != true)) {
                    this.routeInfoField = value;
                    this.RaisePropertyChanged("routeInfo");
                }
            }
        }
    }
}
