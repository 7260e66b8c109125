namespace WellaVo.Data.XLocate
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "matchAddress", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class matchAddressRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public WellaVo.Data.XLocate.Address Address_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 3)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com", IsNullable = false)]
        public ResultField[] ArrayOfResultField_4;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public matchAddressRequest()
        {
        }

        public matchAddressRequest(WellaVo.Data.XLocate.Address Address_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5)
        {
            this.Address_1 = Address_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "matchAddressResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class matchAddressResponse
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public WellaVo.Data.XLocate.ResultAddress[] result;

        public matchAddressResponse()
        {
        }

        public matchAddressResponse(WellaVo.Data.XLocate.ResultAddress[] result)
        {
            this.result = result;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "matchAddresses", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class matchAddressesRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public WellaVo.Data.XLocate.Address[] ArrayOfAddress_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 3)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com", IsNullable = false)]
        public ResultField[] ArrayOfResultField_4;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public matchAddressesRequest()
        {
        }

        public matchAddressesRequest(WellaVo.Data.XLocate.Address[] ArrayOfAddress_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5)
        {
            this.ArrayOfAddress_1 = ArrayOfAddress_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "matchAddressesResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class matchAddressesResponse
    {
        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem("ArrayOfResultAddress", Namespace = "http://xlocate.xserver.ptvag.com")]
        [XmlArrayItem(Namespace="http://xlocate.xserver.ptvag.com", NestingLevel=1)]
        public WellaVo.Data.XLocate.ResultAddress[][] result;

        public matchAddressesResponse()
        {
        }

        public matchAddressesResponse(WellaVo.Data.XLocate.ResultAddress[][] result)
        {
            this.result = result;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "matchLocation", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class matchLocationRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public WellaVo.Data.XLocate.Point Point_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 3)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com", IsNullable = false)]
        public ResultField[] ArrayOfResultField_4;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public matchLocationRequest()
        {
        }

        public matchLocationRequest(WellaVo.Data.XLocate.Point Point_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5)
        {
            this.Point_1 = Point_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "matchLocationResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class matchLocationResponse
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public WellaVo.Data.XLocate.ResultAddress[] result;

        public matchLocationResponse()
        {
        }

        public matchLocationResponse(WellaVo.Data.XLocate.ResultAddress[] result)
        {
            this.result = result;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "matchLocations", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class matchLocationsRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://common.xserver.ptvag.com")]
        public WellaVo.Data.XLocate.Point[] ArrayOfPoint_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 3)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com", IsNullable = false)]
        public ResultField[] ArrayOfResultField_4;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public matchLocationsRequest()
        {
        }

        public matchLocationsRequest(WellaVo.Data.XLocate.Point[] ArrayOfPoint_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5)
        {
            this.ArrayOfPoint_1 = ArrayOfPoint_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "matchLocationsResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class matchLocationsResponse
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem("ArrayOfResultAddress", Namespace = "http://xlocate.xserver.ptvag.com")]
        [XmlArrayItem(Namespace="http://xlocate.xserver.ptvag.com", NestingLevel=1)]
        public WellaVo.Data.XLocate.ResultAddress[][] result;

        public matchLocationsResponse()
        {
        }

        public matchLocationsResponse(WellaVo.Data.XLocate.ResultAddress[][] result)
        {
            this.result = result;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "startFindAddresses", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class startFindAddressesRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public WellaVo.Data.XLocate.Address[] ArrayOfAddress_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 3)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com", IsNullable = false)]
        public ResultField[] ArrayOfResultField_4;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public startFindAddressesRequest()
        {
        }

        public startFindAddressesRequest(WellaVo.Data.XLocate.Address[] ArrayOfAddress_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5)
        {
            this.ArrayOfAddress_1 = ArrayOfAddress_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "startFindAddressesResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class startFindAddressesResponse
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public WellaVo.Data.XLocate.Job result;

        public startFindAddressesResponse()
        {
        }

        public startFindAddressesResponse(WellaVo.Data.XLocate.Job result)
        {
            this.result = result;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "startFindLocations", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class startFindLocationsRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public WellaVo.Data.XLocate.Location[] ArrayOfLocation_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 3)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com", IsNullable = false)]
        public ResultField[] ArrayOfResultField_4;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public startFindLocationsRequest()
        {
        }

        public startFindLocationsRequest(WellaVo.Data.XLocate.Location[] ArrayOfLocation_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5)
        {
            this.ArrayOfLocation_1 = ArrayOfLocation_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "startFindLocationsResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class startFindLocationsResponse
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public WellaVo.Data.XLocate.Job result;

        public startFindLocationsResponse()
        {
        }

        public startFindLocationsResponse(WellaVo.Data.XLocate.Job result)
        {
            this.result = result;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "startFindPoiByAddresses", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class startFindPoiByAddressesRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public WellaVo.Data.XLocate.PoiAddress[] ArrayOfPoiAddress_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 3)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com", IsNullable = false)]
        public ResultField[] ArrayOfResultField_4;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public startFindPoiByAddressesRequest()
        {
        }

        public startFindPoiByAddressesRequest(WellaVo.Data.XLocate.PoiAddress[] ArrayOfPoiAddress_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5)
        {
            this.ArrayOfPoiAddress_1 = ArrayOfPoiAddress_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "startFindPoiByAddressesResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class startFindPoiByAddressesResponse
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public WellaVo.Data.XLocate.Job result;

        public startFindPoiByAddressesResponse()
        {
        }

        public startFindPoiByAddressesResponse(WellaVo.Data.XLocate.Job result)
        {
            this.result = result;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "startFindPoiByLocations", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class startFindPoiByLocationsRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public WellaVo.Data.XLocate.PoiLocation[] ArrayOfPoiLocation_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 3)]
        [XmlArray(IsNullable = true)]
        [XmlArrayItem(Namespace = "http://xlocate.xserver.ptvag.com", IsNullable = false)]
        public ResultField[] ArrayOfResultField_4;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 4)]
        [XmlElement(IsNullable = true)]
        public CallerContext CallerContext_5;

        public startFindPoiByLocationsRequest()
        {
        }

        public startFindPoiByLocationsRequest(WellaVo.Data.XLocate.PoiLocation[] ArrayOfPoiLocation_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5)
        {
            this.ArrayOfPoiLocation_1 = ArrayOfPoiLocation_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "startFindPoiByLocationsResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class startFindPoiByLocationsResponse
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public WellaVo.Data.XLocate.Job result;

        public startFindPoiByLocationsResponse()
        {
        }

        public startFindPoiByLocationsResponse(WellaVo.Data.XLocate.Job result)
        {
            this.result = result;
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "watchJob", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
    public class watchJobRequest
    {

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
        [XmlElement(IsNullable = true)]
        public string String_1;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
        [XmlElement(IsNullable = true)]
        public WatchOptions WatchOptions_2;

        [MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 2)]
        [XmlElement(IsNullable = true)]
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

}
