namespace WellaVo.Data.XRoute

{
    using System.Diagnostics;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XServiceException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IllegalParameterException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ParameterNotSetException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XRouteException))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://exception.core.jabba.ptvag.com")]
    public class BusinessException : BaseException
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://common.xserver.ptvag.com")]
    public class XServiceException : BusinessException
    {
    }
}
