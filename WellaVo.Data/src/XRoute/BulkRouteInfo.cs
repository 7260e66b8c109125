namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class BulkRouteInfo : TransientVO {
        
        private BulkRouteInfoResult[] wrappedBulkRouteInfoResultField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public BulkRouteInfoResult[] wrappedBulkRouteInfoResult {
            get {
                return this.wrappedBulkRouteInfoResultField;
            }
            set {
                if ((object.Equals(this.wrappedBulkRouteInfoResult, value) != true)) {
                    this.wrappedBulkRouteInfoResultField = value;
                    this.RaisePropertyChanged("wrappedBulkRouteInfoResult");
                }
            }
        }
    }
}
