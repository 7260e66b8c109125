namespace WellaVo.Data.XRoute {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ReachableObjects : TransientVO {
        
        private ReachableObject[] wrappedReachableObjectField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public ReachableObject[] wrappedReachableObject {
            get {
                return this.wrappedReachableObjectField;
            }
            set {
                if ((object.Equals(this.wrappedReachableObject, value) != true)) {
                    this.wrappedReachableObjectField = value;
                    this.RaisePropertyChanged("wrappedReachableObject");
                }
            }
        }
    }
}
