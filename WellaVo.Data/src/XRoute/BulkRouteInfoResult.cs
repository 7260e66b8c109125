namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class BulkRouteInfoResult : TransientVO {
        
        private RouteInfo routeInfoField;
        
        private ErrorCode errorCodeField;
        
        private string errorDescriptionField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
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
        public ErrorCode errorCode {
            get {
                return this.errorCodeField;
            }
            set {
                if ((this.errorCodeField.Equals(value) != true)) {
                    this.errorCodeField = value;
                    this.RaisePropertyChanged("errorCode");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string errorDescription {
            get {
                return this.errorDescriptionField;
            }
            set {
                if ((object.Equals(this.errorDescriptionField, value) != true)) {
                    this.errorDescriptionField = value;
                    this.RaisePropertyChanged("errorDescription");
                }
            }
        }
    }
}
