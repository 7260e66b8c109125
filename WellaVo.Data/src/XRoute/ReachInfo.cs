namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ReachInfo : TransientVO {
        
        private UniqueGeoID branchNodeField;
        
        private RouteInfo routeInfoField;
        
        private bool reachableField;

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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool reachable {
            get {
                return this.reachableField;
            }
            set {
                if ((this.reachableField.Equals(value) != true)) {
                    this.reachableField = value;
                    this.RaisePropertyChanged("reachable");
                }
            }
        }
    }
}
