#pragma warning disable 1591

namespace WellaVo.Data.XRoute {

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RemoveException : SystemException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DuplicateKeyException))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CreateException : SystemException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DuplicateKeyException : CreateException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RemoteAccessException : SystemException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class OptimisticRollbackException : SystemException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UnexpectedException : SystemException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TableNotFoundException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConstraintViolationException))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DatabaseException : SystemException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TableNotFoundException : DatabaseException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ConstraintViolationException : DatabaseException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ParameterNotSetException))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IllegalParameterException : BusinessException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ParameterNotSetException : IllegalParameterException {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class XRouteException : BusinessException {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateAdvancedTour", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateAdvancedTourRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public WaypointDesc[] ArrayOfWaypointDesc_1;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=1)]
        public TourOptions TourOptions_2;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=2)]
        public RoutingOption[] ArrayOfRoutingOption_3;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=3)]
        public ExceptionPath[] ArrayOfExceptionPath_4;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=4)]
        public ResultListOptions ResultListOptions_5;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=5)]
        public CountryInfoOptions CountryInfoOptions_6;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=6)]
        public CallerContext CallerContext_7;
        
        public calculateAdvancedTourRequest() {
        }
        
        public calculateAdvancedTourRequest(WaypointDesc[] ArrayOfWaypointDesc_1, TourOptions TourOptions_2, RoutingOption[] ArrayOfRoutingOption_3, ExceptionPath[] ArrayOfExceptionPath_4, ResultListOptions ResultListOptions_5, CountryInfoOptions CountryInfoOptions_6, CallerContext CallerContext_7) {
            this.ArrayOfWaypointDesc_1 = ArrayOfWaypointDesc_1;
            this.TourOptions_2 = TourOptions_2;
            this.ArrayOfRoutingOption_3 = ArrayOfRoutingOption_3;
            this.ArrayOfExceptionPath_4 = ArrayOfExceptionPath_4;
            this.ResultListOptions_5 = ResultListOptions_5;
            this.CountryInfoOptions_6 = CountryInfoOptions_6;
            this.CallerContext_7 = CallerContext_7;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateAdvancedTourResponse", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateAdvancedTourResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public AdvancedTour result;
        
        public calculateAdvancedTourResponse() {
        }
        
        public calculateAdvancedTourResponse(AdvancedTour result) {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateBulkRouteInfo", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateBulkRouteInfoRequest {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfWaypointDesc", Namespace="http://xroute.xserver.ptvag.com")]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com", NestingLevel=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public WaypointDesc[][] ArrayOfArrayOfWaypointDesc_1;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=1)]
        public RoutingOption[] ArrayOfRoutingOption_2;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=2)]
        public ExceptionPath[] ArrayOfExceptionPath_3;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=3)]
        public CallerContext CallerContext_4;
        
        public calculateBulkRouteInfoRequest() {
        }
        
        public calculateBulkRouteInfoRequest(WaypointDesc[][] ArrayOfArrayOfWaypointDesc_1, RoutingOption[] ArrayOfRoutingOption_2, ExceptionPath[] ArrayOfExceptionPath_3, CallerContext CallerContext_4) {
            this.ArrayOfArrayOfWaypointDesc_1 = ArrayOfArrayOfWaypointDesc_1;
            this.ArrayOfRoutingOption_2 = ArrayOfRoutingOption_2;
            this.ArrayOfExceptionPath_3 = ArrayOfExceptionPath_3;
            this.CallerContext_4 = CallerContext_4;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateBulkRouteInfoResponse", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateBulkRouteInfoResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public BulkRouteInfo result;
        
        public calculateBulkRouteInfoResponse() {
        }
        
        public calculateBulkRouteInfoResponse(BulkRouteInfo result) {
            this.result = result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateExtendedRoute", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateExtendedRouteRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public WaypointDesc[] ArrayOfWaypointDesc_1;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=1)]
        public RoutingOption[] ArrayOfRoutingOption_2;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=2)]
        public ExceptionPath[] ArrayOfExceptionPath_3;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=3)]
        public ResultListOptions ResultListOptions_4;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=4)]
        public CountryInfoOptions CountryInfoOptions_5;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=5)]
        public CallerContext CallerContext_6;
        
        public calculateExtendedRouteRequest() {
        }
        
        public calculateExtendedRouteRequest(WaypointDesc[] ArrayOfWaypointDesc_1, RoutingOption[] ArrayOfRoutingOption_2, ExceptionPath[] ArrayOfExceptionPath_3, ResultListOptions ResultListOptions_4, CountryInfoOptions CountryInfoOptions_5, CallerContext CallerContext_6) {
            this.ArrayOfWaypointDesc_1 = ArrayOfWaypointDesc_1;
            this.ArrayOfRoutingOption_2 = ArrayOfRoutingOption_2;
            this.ArrayOfExceptionPath_3 = ArrayOfExceptionPath_3;
            this.ResultListOptions_4 = ResultListOptions_4;
            this.CountryInfoOptions_5 = CountryInfoOptions_5;
            this.CallerContext_6 = CallerContext_6;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateExtendedRouteResponse", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateExtendedRouteResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public ExtendedRoute result;
        
        public calculateExtendedRouteResponse() {
        }
        
        public calculateExtendedRouteResponse(ExtendedRoute result) {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateIsochrones", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateIsochronesRequest {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public WaypointDesc WaypointDesc_1;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=1)]
        public RoutingOption[] ArrayOfRoutingOption_2;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=2)]
        public IsochroneOptions IsochroneOptions_3;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=3)]
        public CallerContext CallerContext_4;
        
        public calculateIsochronesRequest() {
        }
        
        public calculateIsochronesRequest(WaypointDesc WaypointDesc_1, RoutingOption[] ArrayOfRoutingOption_2, IsochroneOptions IsochroneOptions_3, CallerContext CallerContext_4) {
            this.WaypointDesc_1 = WaypointDesc_1;
            this.ArrayOfRoutingOption_2 = ArrayOfRoutingOption_2;
            this.IsochroneOptions_3 = IsochroneOptions_3;
            this.CallerContext_4 = CallerContext_4;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateIsochronesResponse", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateIsochronesResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public Isochrone result;
        
        public calculateIsochronesResponse() {
        }
        
        public calculateIsochronesResponse(Isochrone result) {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateMatrixInfo", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateMatrixInfoRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public WaypointDesc[] ArrayOfWaypointDesc_1;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=1)]
        public WaypointDesc[] ArrayOfWaypointDesc_2;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=2)]
        public RoutingOption[] ArrayOfRoutingOption_3;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=3)]
        public MatrixOptions MatrixOptions_4;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=4)]
        public CallerContext CallerContext_5;
        
        public calculateMatrixInfoRequest() {
        }
        
        public calculateMatrixInfoRequest(WaypointDesc[] ArrayOfWaypointDesc_1, WaypointDesc[] ArrayOfWaypointDesc_2, RoutingOption[] ArrayOfRoutingOption_3, MatrixOptions MatrixOptions_4, CallerContext CallerContext_5) {
            this.ArrayOfWaypointDesc_1 = ArrayOfWaypointDesc_1;
            this.ArrayOfWaypointDesc_2 = ArrayOfWaypointDesc_2;
            this.ArrayOfRoutingOption_3 = ArrayOfRoutingOption_3;
            this.MatrixOptions_4 = MatrixOptions_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateMatrixInfoResponse", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateMatrixInfoResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public MatrixInfo result;
        
        public calculateMatrixInfoResponse() {
        }
        
        public calculateMatrixInfoResponse(MatrixInfo result) {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateReachableObjects", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateReachableObjectsRequest {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public WaypointDesc WaypointDesc_1;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=1)]
        public string String_2;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=2)]
        public WaypointDesc[] ArrayOfWaypointDesc_3;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=3)]
        public RoutingOption[] ArrayOfRoutingOption_4;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=4)]
        public ExpansionDescription ExpansionDescription_5;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=5)]
        public CallerContext CallerContext_6;
        
        public calculateReachableObjectsRequest() {
        }
        
        public calculateReachableObjectsRequest(WaypointDesc WaypointDesc_1, string String_2, WaypointDesc[] ArrayOfWaypointDesc_3, RoutingOption[] ArrayOfRoutingOption_4, ExpansionDescription ExpansionDescription_5, CallerContext CallerContext_6) {
            this.WaypointDesc_1 = WaypointDesc_1;
            this.String_2 = String_2;
            this.ArrayOfWaypointDesc_3 = ArrayOfWaypointDesc_3;
            this.ArrayOfRoutingOption_4 = ArrayOfRoutingOption_4;
            this.ExpansionDescription_5 = ExpansionDescription_5;
            this.CallerContext_6 = CallerContext_6;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateReachableObjectsResponse", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateReachableObjectsResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public Reach result;
        
        public calculateReachableObjectsResponse() {
        }
        
        public calculateReachableObjectsResponse(Reach result) {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateRoute", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateRouteRequest {
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public WaypointDesc[] ArrayOfWaypointDesc_1;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=1)]
        public RoutingOption[] ArrayOfRoutingOption_2;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=2)]
        public ExceptionPath[] ArrayOfExceptionPath_3;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=3)]
        public ResultListOptions ResultListOptions_4;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=4)]
        public CallerContext CallerContext_5;
        
        public calculateRouteRequest() {
        }
        
        public calculateRouteRequest(WaypointDesc[] ArrayOfWaypointDesc_1, RoutingOption[] ArrayOfRoutingOption_2, ExceptionPath[] ArrayOfExceptionPath_3, ResultListOptions ResultListOptions_4, CallerContext CallerContext_5) {
            this.ArrayOfWaypointDesc_1 = ArrayOfWaypointDesc_1;
            this.ArrayOfRoutingOption_2 = ArrayOfRoutingOption_2;
            this.ArrayOfExceptionPath_3 = ArrayOfExceptionPath_3;
            this.ResultListOptions_4 = ResultListOptions_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="calculateRouteResponse", WrapperNamespace="http://types.xroute.xserver.ptvag.com", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class calculateRouteResponse {
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xroute.xserver.ptvag.com", Order=0)]
        public Route result;
        
        public calculateRouteResponse() {
        }
        
        public calculateRouteResponse(Route result) {
            this.result = result;
        }
    }
}

#pragma warning restore 1591
