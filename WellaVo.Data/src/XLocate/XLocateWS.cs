#pragma warning disable 1591

namespace WellaVo.Data.XLocate {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://jwsdp.xlocate.xserver.ptvag.com", ConfigurationName="XLocate.XLocateWS")]
    public interface XLocateWS {
        
        // CODEGEN: Generating message contract since the wrapper name (fetchAddressResponsesRequest) of message fetchAddressResponsesRequest does not match the default value (fetchAddressResponses)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WellaVo.Data.XLocate.fetchAddressResponsesResponse fetchAddressResponses(WellaVo.Data.XLocate.fetchAddressResponsesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.fetchAddressResponsesResponse> fetchAddressResponsesAsync(WellaVo.Data.XLocate.fetchAddressResponsesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (fetchPoiAddressResponsesRequest) of message fetchPoiAddressResponsesRequest does not match the default value (fetchPoiAddressResponses)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WellaVo.Data.XLocate.fetchPoiAddressResponsesResponse fetchPoiAddressResponses(WellaVo.Data.XLocate.fetchPoiAddressResponsesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.fetchPoiAddressResponsesResponse> fetchPoiAddressResponsesAsync(WellaVo.Data.XLocate.fetchPoiAddressResponsesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findAddressRequest) of message findAddressRequest does not match the default value (findAddress)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WellaVo.Data.XLocate.findAddressResponse findAddress(WellaVo.Data.XLocate.findAddressRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findAddressResponse> findAddressAsync(WellaVo.Data.XLocate.findAddressRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findAddressByTextRequest) of message findAddressByTextRequest does not match the default value (findAddressByText)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WellaVo.Data.XLocate.findAddressByTextResponse findAddressByText(WellaVo.Data.XLocate.findAddressByTextRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findAddressByTextResponse> findAddressByTextAsync(WellaVo.Data.XLocate.findAddressByTextRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WellaVo.Data.XLocate.findAddressesResponse findAddresses(WellaVo.Data.XLocate.findAddressesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findAddressesResponse> findAddressesAsync(WellaVo.Data.XLocate.findAddressesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findCombinedTransportByLocationRequest) of message findCombinedTransportByLocationRequest does not match the default value (findCombinedTransportByLocation)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WellaVo.Data.XLocate.findCombinedTransportByLocationResponse findCombinedTransportByLocation(WellaVo.Data.XLocate.findCombinedTransportByLocationRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findCombinedTransportByLocationResponse> findCombinedTransportByLocationAsync(WellaVo.Data.XLocate.findCombinedTransportByLocationRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findLocationRequest) of message findLocationRequest does not match the default value (findLocation)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.findLocationResponse findLocation(WellaVo.Data.XLocate.findLocationRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findLocationResponse> findLocationAsync(WellaVo.Data.XLocate.findLocationRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findLocationsRequest) of message findLocationsRequest does not match the default value (findLocations)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.findLocationsResponse findLocations(WellaVo.Data.XLocate.findLocationsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findLocationsResponse> findLocationsAsync(WellaVo.Data.XLocate.findLocationsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findObjectByTextRequest) of message findObjectByTextRequest does not match the default value (findObjectByText)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.findObjectByTextResponse findObjectByText(WellaVo.Data.XLocate.findObjectByTextRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findObjectByTextResponse> findObjectByTextAsync(WellaVo.Data.XLocate.findObjectByTextRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findPoiByAddressRequest) of message findPoiByAddressRequest does not match the default value (findPoiByAddress)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.findPoiByAddressResponse findPoiByAddress(WellaVo.Data.XLocate.findPoiByAddressRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findPoiByAddressResponse> findPoiByAddressAsync(WellaVo.Data.XLocate.findPoiByAddressRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findPoiByAddressesRequest) of message findPoiByAddressesRequest does not match the default value (findPoiByAddresses)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.findPoiByAddressesResponse findPoiByAddresses(WellaVo.Data.XLocate.findPoiByAddressesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findPoiByAddressesResponse> findPoiByAddressesAsync(WellaVo.Data.XLocate.findPoiByAddressesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findPoiByLocationRequest) of message findPoiByLocationRequest does not match the default value (findPoiByLocation)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.findPoiByLocationResponse findPoiByLocation(WellaVo.Data.XLocate.findPoiByLocationRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findPoiByLocationResponse> findPoiByLocationAsync(WellaVo.Data.XLocate.findPoiByLocationRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findPoiByLocationsRequest) of message findPoiByLocationsRequest does not match the default value (findPoiByLocations)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.findPoiByLocationsResponse findPoiByLocations(WellaVo.Data.XLocate.findPoiByLocationsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findPoiByLocationsResponse> findPoiByLocationsAsync(WellaVo.Data.XLocate.findPoiByLocationsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (findSuggestionRequest) of message findSuggestionRequest does not match the default value (findSuggestion)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.findSuggestionResponse findSuggestion(WellaVo.Data.XLocate.findSuggestionRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.findSuggestionResponse> findSuggestionAsync(WellaVo.Data.XLocate.findSuggestionRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (matchAddressRequest) of message matchAddressRequest does not match the default value (matchAddress)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.matchAddressResponse matchAddress(WellaVo.Data.XLocate.matchAddressRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.matchAddressResponse> matchAddressAsync(WellaVo.Data.XLocate.matchAddressRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (matchAddressesRequest) of message matchAddressesRequest does not match the default value (matchAddresses)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.matchAddressesResponse matchAddresses(WellaVo.Data.XLocate.matchAddressesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.matchAddressesResponse> matchAddressesAsync(WellaVo.Data.XLocate.matchAddressesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (matchLocationRequest) of message matchLocationRequest does not match the default value (matchLocation)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        WellaVo.Data.XLocate.matchLocationResponse matchLocation(WellaVo.Data.XLocate.matchLocationRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<WellaVo.Data.XLocate.matchLocationResponse> matchLocationAsync(WellaVo.Data.XLocate.matchLocationRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (matchLocationsRequest) of message matchLocationsRequest does not match the default value (matchLocations)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        matchLocationsResponse matchLocations(matchLocationsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<matchLocationsResponse> matchLocationsAsync(matchLocationsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (startFindAddressesRequest) of message startFindAddressesRequest does not match the default value (startFindAddresses)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        startFindAddressesResponse startFindAddresses(startFindAddressesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<startFindAddressesResponse> startFindAddressesAsync(startFindAddressesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (startFindLocationsRequest) of message startFindLocationsRequest does not match the default value (startFindLocations)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        startFindLocationsResponse startFindLocations(startFindLocationsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<startFindLocationsResponse> startFindLocationsAsync(startFindLocationsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (startFindPoiByAddressesRequest) of message startFindPoiByAddressesRequest does not match the default value (startFindPoiByAddresses)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        startFindPoiByAddressesResponse startFindPoiByAddresses(startFindPoiByAddressesRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<startFindPoiByAddressesResponse> startFindPoiByAddressesAsync(startFindPoiByAddressesRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (startFindPoiByLocationsRequest) of message startFindPoiByLocationsRequest does not match the default value (startFindPoiByLocations)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.XLocateException), Action="", Name="XLocateException", Namespace="http://xlocate.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        startFindPoiByLocationsResponse startFindPoiByLocations(startFindPoiByLocationsRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<startFindPoiByLocationsResponse> startFindPoiByLocationsAsync(startFindPoiByLocationsRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (watchJobRequest) of message watchJobRequest does not match the default value (watchJob)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        watchJobResponse watchJob(watchJobRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<watchJobResponse> watchJobAsync(watchJobRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (deleteJobRequest) of message deleteJobRequest does not match the default value (deleteJob)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        deleteJobResponse deleteJob(deleteJobRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<deleteJobResponse> deleteJobAsync(deleteJobRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (stopJobRequest) of message stopJobRequest does not match the default value (stopJob)
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(WellaVo.Data.XLocate.UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.TransientVO))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WellaVo.Data.XLocate.BaseException))]
        stopJobResponse stopJob(stopJobRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<stopJobResponse> stopJobAsync(stopJobRequest request);
    }
}

#pragma warning restore 1591
