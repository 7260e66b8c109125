namespace WellaVo.Data.XRoute
{
    using WellaVo.Data.XLocate;
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "calculateRouteInfo", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class calculateRouteInfoRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public WaypointDesc[] ArrayOfWaypointDesc_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public RoutingOption[] ArrayOfRoutingOption_2;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 2)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public ExceptionPath[] ArrayOfExceptionPath_3;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 3)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_4;

        public calculateRouteInfoRequest()
        {
        }

        public calculateRouteInfoRequest(WaypointDesc[] ArrayOfWaypointDesc_1, RoutingOption[] ArrayOfRoutingOption_2, ExceptionPath[] ArrayOfExceptionPath_3, CallerContext CallerContext_4)
        {
            this.ArrayOfWaypointDesc_1 = ArrayOfWaypointDesc_1;
            this.ArrayOfRoutingOption_2 = ArrayOfRoutingOption_2;
            this.ArrayOfExceptionPath_3 = ArrayOfExceptionPath_3;
            this.CallerContext_4 = CallerContext_4;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "calculateRouteInfoResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class calculateRouteInfoResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public RouteInfo result;

        public calculateRouteInfoResponse()
        {
        }

        public calculateRouteInfoResponse(RouteInfo result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "calculateTour", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class calculateTourRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public WaypointDesc[] ArrayOfWaypointDesc_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public RoutingOption[] ArrayOfRoutingOption_2;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 2)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public ExceptionPath[] ArrayOfExceptionPath_3;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 3)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public ResultListOptions ResultListOptions_4;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 4)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CountryInfoOptions CountryInfoOptions_5;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 5)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_6;

        public calculateTourRequest()
        {
        }

        public calculateTourRequest(WaypointDesc[] ArrayOfWaypointDesc_1, RoutingOption[] ArrayOfRoutingOption_2, ExceptionPath[] ArrayOfExceptionPath_3, ResultListOptions ResultListOptions_4, CountryInfoOptions CountryInfoOptions_5, CallerContext CallerContext_6)
        {
            this.ArrayOfWaypointDesc_1 = ArrayOfWaypointDesc_1;
            this.ArrayOfRoutingOption_2 = ArrayOfRoutingOption_2;
            this.ArrayOfExceptionPath_3 = ArrayOfExceptionPath_3;
            this.ResultListOptions_4 = ResultListOptions_4;
            this.CountryInfoOptions_5 = CountryInfoOptions_5;
            this.CallerContext_6 = CallerContext_6;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "calculateTourResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class calculateTourResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Tour result;

        public calculateTourResponse()
        {
        }

        public calculateTourResponse(Tour result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "fetchBulkRouteInfo", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class fetchBulkRouteInfoRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public string String_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_2;

        public fetchBulkRouteInfoRequest()
        {
        }

        public fetchBulkRouteInfoRequest(string String_1, CallerContext CallerContext_2)
        {
            this.String_1 = String_1;
            this.CallerContext_2 = CallerContext_2;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "fetchBulkRouteInfoResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class fetchBulkRouteInfoResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public BulkRouteInfo result;

        public fetchBulkRouteInfoResponse()
        {
        }

        public fetchBulkRouteInfoResponse(BulkRouteInfo result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "fetchMatrixInfo", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class fetchMatrixInfoRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public string String_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_2;

        public fetchMatrixInfoRequest()
        {
        }

        public fetchMatrixInfoRequest(string String_1, CallerContext CallerContext_2)
        {
            this.String_1 = String_1;
            this.CallerContext_2 = CallerContext_2;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "fetchMatrixInfoResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class fetchMatrixInfoResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public MatrixInfo result;

        public fetchMatrixInfoResponse()
        {
        }

        public fetchMatrixInfoResponse(MatrixInfo result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "searchForReachableObjects", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class searchForReachableObjectsRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public WaypointDesc WaypointDesc_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public string String_2;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 2)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public RoutingOption[] ArrayOfRoutingOption_3;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 3)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public ReachableObjectsOptions ReachableObjectsOptions_4;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 4)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public ExceptionPath[] ArrayOfExceptionPath_5;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 5)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_6;

        public searchForReachableObjectsRequest()
        {
        }

        public searchForReachableObjectsRequest(WaypointDesc WaypointDesc_1, string String_2, RoutingOption[] ArrayOfRoutingOption_3, ReachableObjectsOptions ReachableObjectsOptions_4, ExceptionPath[] ArrayOfExceptionPath_5, CallerContext CallerContext_6)
        {
            this.WaypointDesc_1 = WaypointDesc_1;
            this.String_2 = String_2;
            this.ArrayOfRoutingOption_3 = ArrayOfRoutingOption_3;
            this.ReachableObjectsOptions_4 = ReachableObjectsOptions_4;
            this.ArrayOfExceptionPath_5 = ArrayOfExceptionPath_5;
            this.CallerContext_6 = CallerContext_6;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "searchForReachableObjectsResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class searchForReachableObjectsResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public ReachableObjects result;

        public searchForReachableObjectsResponse()
        {
        }

        public searchForReachableObjectsResponse(ReachableObjects result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "startCalculateBulkRouteInfo", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class startCalculateBulkRouteInfoRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem("ArrayOfWaypointDesc", Namespace = "http://xroute.xserver.ptvag.com")]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com", NestingLevel = 1)]
        public WaypointDesc[][] ArrayOfArrayOfWaypointDesc_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public RoutingOption[] ArrayOfRoutingOption_2;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 2)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public ExceptionPath[] ArrayOfExceptionPath_3;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 3)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_4;

        public startCalculateBulkRouteInfoRequest()
        {
        }

        public startCalculateBulkRouteInfoRequest(WaypointDesc[][] ArrayOfArrayOfWaypointDesc_1, RoutingOption[] ArrayOfRoutingOption_2, ExceptionPath[] ArrayOfExceptionPath_3, CallerContext CallerContext_4)
        {
            this.ArrayOfArrayOfWaypointDesc_1 = ArrayOfArrayOfWaypointDesc_1;
            this.ArrayOfRoutingOption_2 = ArrayOfRoutingOption_2;
            this.ArrayOfExceptionPath_3 = ArrayOfExceptionPath_3;
            this.CallerContext_4 = CallerContext_4;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "startCalculateBulkRouteInfoResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class startCalculateBulkRouteInfoResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Job result;

        public startCalculateBulkRouteInfoResponse()
        {
        }

        public startCalculateBulkRouteInfoResponse(Job result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "startCalculateMatrixInfo", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class startCalculateMatrixInfoRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public WaypointDesc[] ArrayOfWaypointDesc_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public WaypointDesc[] ArrayOfWaypointDesc_2;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 2)]
        [System.Xml.Serialization.XmlArray(IsNullable = true)]
        [System.Xml.Serialization.XmlArrayItem(Namespace = "http://xroute.xserver.ptvag.com")]
        public RoutingOption[] ArrayOfRoutingOption_3;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 3)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public MatrixOptions MatrixOptions_4;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 4)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public startCalculateMatrixInfoRequest()
        {
        }

        public startCalculateMatrixInfoRequest(WaypointDesc[] ArrayOfWaypointDesc_1, WaypointDesc[] ArrayOfWaypointDesc_2, RoutingOption[] ArrayOfRoutingOption_3, MatrixOptions MatrixOptions_4, CallerContext CallerContext_5)
        {
            this.ArrayOfWaypointDesc_1 = ArrayOfWaypointDesc_1;
            this.ArrayOfWaypointDesc_2 = ArrayOfWaypointDesc_2;
            this.ArrayOfRoutingOption_3 = ArrayOfRoutingOption_3;
            this.MatrixOptions_4 = MatrixOptions_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "startCalculateMatrixInfoResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class startCalculateMatrixInfoResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Job result;

        public startCalculateMatrixInfoResponse()
        {
        }

        public startCalculateMatrixInfoResponse(Job result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "watchJob", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class watchJobRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public string String_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public WatchOptions WatchOptions_2;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 2)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_3;

        public watchJobRequest()
        {
        }

        public watchJobRequest(string String_1, WatchOptions WatchOptions_2, CallerContext CallerContext_3)
        {
            this.String_1 = String_1;
            this.WatchOptions_2 = WatchOptions_2;
            this.CallerContext_3 = CallerContext_3;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "watchJobResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class watchJobResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Job result;

        public watchJobResponse()
        {
        }

        public watchJobResponse(Job result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "deleteJob", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class deleteJobRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public string String_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_2;

        public deleteJobRequest()
        {
        }

        public deleteJobRequest(string String_1, CallerContext CallerContext_2)
        {
            this.String_1 = String_1;
            this.CallerContext_2 = CallerContext_2;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "deleteJobResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class deleteJobResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Job result;

        public deleteJobResponse()
        {
        }

        public deleteJobResponse(Job result)
        {
            this.result = result;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "stopJob", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class stopJobRequest
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public string String_1;

        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 1)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public CallerContext CallerContext_2;

        public stopJobRequest()
        {
        }

        public stopJobRequest(string String_1, CallerContext CallerContext_2)
        {
            this.String_1 = String_1;
            this.CallerContext_2 = CallerContext_2;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContract(WrapperName = "stopJobResponse", WrapperNamespace = "http://types.xroute.xserver.ptvag.com", IsWrapped = true)]
    public partial class stopJobResponse
    {
        [System.ServiceModel.MessageBodyMember(Namespace = "http://types.xroute.xserver.ptvag.com", Order = 0)]
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public Job result;

        public stopJobResponse()
        {
        }

        public stopJobResponse(Job result)
        {
            this.result = result;
        }
    }
}
