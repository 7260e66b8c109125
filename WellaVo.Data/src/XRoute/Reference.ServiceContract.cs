namespace WellaVo.Data.XRoute {
    using WellaVo.Data.XLocate;
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://jwsdp.xroute.xserver.ptvag.com", ConfigurationName="XRoute.XRouteWS")]
    public interface XRouteWS {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateAdvancedTourResponse calculateAdvancedTour(calculateAdvancedTourRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateAdvancedTourResponse> calculateAdvancedTourAsync(calculateAdvancedTourRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateBulkRouteInfoResponse calculateBulkRouteInfo(calculateBulkRouteInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateBulkRouteInfoResponse> calculateBulkRouteInfoAsync(calculateBulkRouteInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateExtendedRouteResponse calculateExtendedRoute(calculateExtendedRouteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateExtendedRouteResponse> calculateExtendedRouteAsync(calculateExtendedRouteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateIsochronesResponse calculateIsochrones(calculateIsochronesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateIsochronesResponse> calculateIsochronesAsync(calculateIsochronesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateMatrixInfoResponse calculateMatrixInfo(calculateMatrixInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateMatrixInfoResponse> calculateMatrixInfoAsync(calculateMatrixInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateReachableObjectsResponse calculateReachableObjects(calculateReachableObjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateReachableObjectsResponse> calculateReachableObjectsAsync(calculateReachableObjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateRouteResponse calculateRoute(calculateRouteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateRouteResponse> calculateRouteAsync(calculateRouteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateRouteInfoResponse calculateRouteInfo(calculateRouteInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateRouteInfoResponse> calculateRouteInfoAsync(calculateRouteInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        calculateTourResponse calculateTour(calculateTourRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<calculateTourResponse> calculateTourAsync(calculateTourRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        fetchBulkRouteInfoResponse fetchBulkRouteInfo(fetchBulkRouteInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<fetchBulkRouteInfoResponse> fetchBulkRouteInfoAsync(fetchBulkRouteInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        fetchMatrixInfoResponse fetchMatrixInfo(fetchMatrixInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<fetchMatrixInfoResponse> fetchMatrixInfoAsync(fetchMatrixInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        searchForReachableObjectsResponse searchForReachableObjects(searchForReachableObjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<searchForReachableObjectsResponse> searchForReachableObjectsAsync(searchForReachableObjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        startCalculateBulkRouteInfoResponse startCalculateBulkRouteInfo(startCalculateBulkRouteInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<startCalculateBulkRouteInfoResponse> startCalculateBulkRouteInfoAsync(startCalculateBulkRouteInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(XServiceException), Action="", Name="XServiceException", Namespace="http://common.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(XRouteException), Action="", Name="XRouteException", Namespace="http://xroute.xserver.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(TableNotFoundException), Action="", Name="TableNotFoundException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(ConstraintViolationException), Action="", Name="ConstraintViolationException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(DatabaseException), Action="", Name="DatabaseException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(OptimisticRollbackException), Action="", Name="OptimisticRollbackException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        startCalculateMatrixInfoResponse startCalculateMatrixInfo(startCalculateMatrixInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<startCalculateMatrixInfoResponse> startCalculateMatrixInfoAsync(startCalculateMatrixInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        watchJobResponse watchJob(watchJobRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<watchJobResponse> watchJobAsync(watchJobRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        deleteJobResponse deleteJob(deleteJobRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<deleteJobResponse> deleteJobAsync(deleteJobRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(UnexpectedException), Action="", Name="UnexpectedException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemException), Action="", Name="SystemException", Namespace="http://exception.core.jabba.ptvag.com")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(BaseException))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TransientVO))]
        stopJobResponse stopJob(stopJobRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<stopJobResponse> stopJobAsync(stopJobRequest request);
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="TransientVO", Namespace="http://serialization.xserver.ptvag.com")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(WellaVo.Data.XRoute.XRouteInformation))]
    public partial class TransientVO : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateAdvancedTourRequest {
        
        private string tourIDField;
        
        private bool determineTimeSlotsField;

        /// <remarks/>
        public string tourID {
            get {
                return this.tourIDField;
            }
            set {
                this.tourIDField = value;
            }
        }
        
        /// <remarks/>
        public bool determineTimeSlots {
            get {
                return this.determineTimeSlotsField;
            }
            set {
                this.determineTimeSlotsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateBulkRouteInfoRequest {
        
        private string bulkIDField;
        
        private string nextHopDestinationsField;
        
        private string deliveryTerminalsField;
        
        private string vehicleProfileField;

        /// <remarks/>
        public string bulkID {
            get {
                return this.bulkIDField;
            }
            set {
                this.bulkIDField = value;
            }
        }
        
        /// <remarks/>
        public string nextHopDestinations {
            get {
                return this.nextHopDestinationsField;
            }
            set {
                this.nextHopDestinationsField = value;
            }
        }
        
        /// <remarks/>
        public string deliveryTerminals {
            get {
                return this.deliveryTerminalsField;
            }
            set {
                this.deliveryTerminalsField = value;
            }
        }
        
        /// <remarks/>
        public string vehicleProfile {
            get {
                return this.vehicleProfileField;
            }
            set {
                this.vehicleProfileField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateExtendedRouteRequest {
        
        private routeCalculationRequest requestField;
        
        private string extendedRouteField;

        /// <remarks/>
        public routeCalculationRequest request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
        
        /// <remarks/>
        public string extendedRoute {
            get {
                return this.extendedRouteField;
            }
            set {
                this.extendedRouteField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class routeCalculationRequest {
        
        private object configurationField;

        /// <summary>
        /// Can be one of the following:
        /// 1) a Map object
        /// 2) an existing ID of a Map object
        /// 
        ///             At least one configuration object is required. Any additional configuration object can be overruled by the next overriding configuration object.
        ///             Oder: Map &lt; AlgorithmProfile &lt; SummaryProfile &lt; IntersectionOptions &lt; GeocodeRequest &lt; GeocodeRequestSet
        ///             </summary>
        public object configuration {
            get {
                return this.configurationField;
            }
            set {
                this.configurationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateIsochronesRequest {
        
        private object originField;
        
        private costAttributeConfig costConfigField;
        
        private costAttributeValue[] costValuesField;

        /// <summary>
        /// starting position of the isochrone
        ///             Can be one of the following:
        /// 1) an objectID
        /// </summary>
        public object origin {
            get {
                return this.originField;
            }
            set {
                this.originField = value;
            }
        }
        
        /// <summary>
        /// configuration for the calculation to hand over to SpeedGraphDistance
        /// </summary>
        public costAttributeConfig costConfig {
            get {
                return this.costConfigField;
            }
            set {
                this.costConfigField = value;
            }
        }
        
        /// <summary>
        /// cost values to be calculated with maximum 5 values
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("costValues", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public costAttributeValue[] costValues {
            get {
                return this.costValuesField;
            }
            set {
                this.costValuesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class costAttributeValueSource {
        
        /// <summary>
        /// first location of the cost value source
        /// </summary>
        public object locA;
        
        /// <summary>
        /// second location of the cost value source
        /// </summary>
        public object locB;
        
        /// <summary>
        /// cost value taken used as a hint for the calculation system (source has priority over destination)
        /// </summary>
        public double value;
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateMatrixInfoRequest {
        
        private object[] nextHopDestinationsField;
        
        private string[] unitsField;
        
        private string vehicleProfileField;

        /// <remarks/>
        public object[] nextHopDestinations {
            get {
                return this.nextHopDestinationsField;
            }
            set {
                this.nextHopDestinationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("units", typeof(string), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] units {
            get {
                return this.unitsField;
            }
            set {
                this.unitsField = value;
            }
        }
        
        /// <remarks/>
        public string vehicleProfile {
            get {
                return this.vehicleProfileField;
            }
            set {
                this.vehicleProfileField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateReachableObjectsRequest {
        
        private string originField;
        
        private targetSet_Type targetSetField;
        
        private object costConfigurationField;

        /// <summary>
        /// Can be one of the following:
        /// 1) a GeocodeResult object
        /// 2) an existing ID of a GeocodeResult object pointing to a Geoposition object
        /// </summary>
        public string origin {
            get {
                return this.originField;
            }
            set {
                this.originField = value;
            }
        }
        
        public targetSet_Type targetSet {
            get {
                return this.targetSetField;
            }
            set {
                this.targetSetField = value;
            }
        }
        
        /// <summary>
        /// Can be one of the following:
        /// 1) an existing ID of a Kep0Graph object
        /// 2) a CostConfiguration object
        /// </summary>
        public object costConfiguration {
            get {
                return this.costConfigurationField;
            }
            set {
                this.costConfigurationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateRouteRequest {
        
        private routeCalculationRequest requestField;
        
        private object[] nextHopDestinationsField;
        
        /// <summary>
        /// Configuration needed by the map layer
        /// </summary>
        public routeCalculationRequest request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
        
        /// <remarks/>
        public object[] nextHopDestinations {
            get {
                return this.nextHopDestinationsField;
            }
            set {
                this.nextHopDestinationsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateRouteInfoRequest {
        
        private object[] nextHopDestinationsField;
        
        private object vehicleProfileField;

        /// <remarks/>
        public object[] nextHopDestinations {
            get {
                return this.nextHopDestinationsField;
            }
            set {
                this.nextHopDestinationsField = value;
            }
        }
        
        /// <remarks/>
        public object vehicleProfile {
            get {
                return this.vehicleProfileField;
            }
            set {
                this.vehicleProfileField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateTourRequest {
        
        private routeCalculationRequest requestField;

        /// <summary>
        /// Asynchronous route calculation request
        /// </summary>
        public routeCalculationRequest request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class fetchBulkRouteInfoRequest {
        
        private object jobIDField;

        /// <summary>
        /// ID of the job used to start the route calculation with startCalculateBulkRouteInfo.
        /// </summary>
        public object jobID {
            get {
                return this.jobIDField;
            }
            set {
                this.jobIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class fetchMatrixInfoRequest {
        
        private object jobIDField;

        /// <summary>
        /// ID of the job used to start the matrix calculation with startCalculateMatrixInfo.
        /// </summary>
        public object jobID {
            get {
                return this.jobIDField;
            }
            set {
                this.jobIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class searchForReachableObjectsRequest {
        
        private string originField;
        
        private targetSet_Type targetSetField;
        
        private object costConfigurationField;

        /// <summary>
        /// Can be one of the following:
        /// 1) a GeocodeResult object
        /// 2) an existing ID of a GeocodeResult object pointing to a Geoposition object
        /// </summary>
        public string origin {
            get {
                return this.originField;
            }
            set {
                this.originField = value;
            }
        }
        
        public targetSet_Type targetSet {
            get {
                return this.targetSetField;
            }
            set {
                this.targetSetField = value;
            }
        }
        
        /// <summary>
        /// Can be one of the following:
        /// 1) an existing ID of a Kep0Graph object
        /// 2) a CostConfiguration object
        /// </summary>
        public object costConfiguration {
            get {
                return this.costConfigurationField;
            }
            set {
                this.costConfigurationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class startCalculateBulkRouteInfoRequest {
        
        private string bulkIDField;
        
        private string nextHopDestinationsField;
        
        private string deliveryTerminalsField;
        
        private string vehicleProfileField;

        /// <remarks/>
        public string bulkID {
            get {
                return this.bulkIDField;
            }
            set {
                this.bulkIDField = value;
            }
        }
        
        /// <remarks/>
        public string nextHopDestinations {
            get {
                return this.nextHopDestinationsField;
            }
            set {
                this.nextHopDestinationsField = value;
            }
        }
        
        /// <remarks/>
        public string deliveryTerminals {
            get {
                return this.deliveryTerminalsField;
            }
            set {
                this.deliveryTerminalsField = value;
            }
        }
        
        /// <remarks/>
        public string vehicleProfile {
            get {
                return this.vehicleProfileField;
            }
            set {
                this.vehicleProfileField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class startCalculateMatrixInfoRequest {
        
        private object[] nextHopDestinationsField;
        
        private string[] unitsField;
        
        private string vehicleProfileField;

        /// <remarks/>
        public object[] nextHopDestinations {
            get {
                return this.nextHopDestinationsField;
            }
            set {
                this.nextHopDestinationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("units", typeof(string), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public string[] units {
            get {
                return this.unitsField;
            }
            set {
                this.unitsField = value;
            }
        }
        
        /// <remarks/>
        public string vehicleProfile {
            get {
                return this.vehicleProfileField;
            }
            set {
                this.vehicleProfileField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class watchJobRequest {
        
        private object jobIDField;

        /// <summary>
        /// Job id.
        ///             </summary>
        public object jobID {
            get {
                return this.jobIDField;
            }
            set {
                this.jobIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class deleteJobRequest {
        
        private object jobIDField;

        /// <summary>
        /// the id of the job that should be deleted
        /// </summary>
        public object jobID {
            get {
                return this.jobIDField;
            }
            set {
                this.jobIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class stopJobRequest {
        
        private object jobIDField;

        /// <summary>
        /// the id of the job that should be stopped
        /// </summary>
        public object jobID {
            get {
                return this.jobIDField;
            }
            set {
                this.jobIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateAdvancedTourResponse {
        
        private BaseException setErrorField;

        /// <remarks/>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateBulkRouteInfoResponse {
        
        private BaseException setErrorField;
        
        private supportsOneLocationBulkResult supportsOneLocationBulkField;

        /// <remarks/>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// input parameters are ok but nextHopData are empty or not available
        /// </summary>
        public supportsOneLocationBulkResult supportsOneLocationBulk {
            get {
                return this.supportsOneLocationBulkField;
            }
            set {
                this.supportsOneLocationBulkField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateExtendedRouteResponse {
        
        private BaseException setErrorField;
        
        private object itemsField;
        
        /// <remarks/>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("advancedRoutingOptions", typeof(AdvancedRoutingOptions))]
        [System.Xml.Serialization.XmlElementAttribute("advancedRouteResult", typeof(AdvancedRouteResult))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateIsochronesResponse {
        
        private BaseException setErrorField;
        
        private object[] itemsField;
        
        private ItemsType[] itemsElementNameField;

        /// <remarks/>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("valueResults", typeof(isochroneValueResult))]
        [System.Xml.Serialization.XmlElementAttribute("overlayResults", typeof(isochroneOverlayResult))]
        [System.Xml.Serialization.XmlElementAttribute("polygonResults", typeof(isochronePolygonResult))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    /// <summary>
    /// A result object for a bulk route calculation.
    /// 
    ///         It contains different types of warnings and an object with the route summary if calculation was successful.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AdvancedRouteResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NumMatrixResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SingleRouteResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(isochroneOverlayResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GeocodeResultSet))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RouteSummarySupportsOneLocation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(isochronePolygonResult))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class RouteSummary {
        
        private WarningSupportsOneLocation[] wSOLField;
        
        private WarningSameCoordinates[] wSCField;
        
        private nextHopDestinationSupportsOneLocation[] nextHopDestinationsField;
        
        private nextHopDestinationData[] nextHopDestinationsDataField;
        
        private nextHopDestinationNoRoute[] nHDNRField;
        
        private nextHopDestinationRangeOfDriving[] nHDROField;
        
        private BaseException setErrorField;
        
        private decimal nextHopTimeField;

        /// <summary>
        /// unreachable objects
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("wSOL", typeof(WarningSupportsOneLocation), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public WarningSupportsOneLocation[] wSOL {
            get {
                return this.wSOLField;
            }
            set {
                this.wSOLField = value;
            }
        }
        
        /// <summary>
        /// same coordinates objects
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("wSC", typeof(WarningSameCoordinates), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public WarningSameCoordinates[] wSC {
            get {
                return this.wSCField;
            }
            set {
                this.wSCField = value;
            }
        }
        
        /// <summary>
        /// input parameters are ok, but no next hop data available for a destination
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("nextHopDestinations", typeof(nextHopDestinationSupportsOneLocation), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public nextHopDestinationSupportsOneLocation[] nextHopDestinations {
            get {
                return this.nextHopDestinationsField;
            }
            set {
                this.nextHopDestinationsField = value;
            }
        }
        
        /// <summary>
        /// next hop data for the input destinations
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("nextHopDestinationsData", typeof(nextHopDestinationData), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public nextHopDestinationData[] nextHopDestinationsData {
            get {
                return this.nextHopDestinationsDataField;
            }
            set {
                this.nextHopDestinationsDataField = value;
            }
        }
        
        /// <summary>
        /// nextHopDestinations with no data
        ///         this can happen when both locations are within interval to compute routes and no routes can be found|
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("nHDNR", typeof(nextHopDestinationNoRoute), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public nextHopDestinationNoRoute[] nHDNR {
            get {
                return this.nHDNRField;
            }
            set {
                this.nHDNRField = value;
            }
        }
        
        /// <summary>
        /// nextHopDestinations with no data
        ///         this can happen when both locations are outside the range to compute routes
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("nHDRO", typeof(nextHopDestinationRangeOfDriving), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public nextHopDestinationRangeOfDriving[] nHDRO {
            get {
                return this.nHDROField;
            }
            set {
                this.nHDROField = value;
            }
        }
        
        /// <summary>
        /// type of the error
        /// </summary>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// only for at most 1 to n calculation
        ///             with at most 1 path: &lt; 0
        ///             with at least 1 path: 0
        /// </summary>
        public decimal nextHopTime {
            get {
                return this.nextHopTimeField;
            }
            set {
                this.nextHopTimeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateMatrixInfoResponse {
        
        private BaseException setErrorField;
        
        private supportsOneLocationMatrixResult supportsOneLocationMatrixField;

        /// <remarks/>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// input parameters are ok but nextHopData are empty or not available
        /// </summary>
        public supportsOneLocationMatrixResult supportsOneLocationMatrix {
            get {
                return this.supportsOneLocationMatrixField;
            }
            set {
                this.supportsOneLocationMatrixField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateReachableObjectsResponse {
        
        private BaseException setErrorField;
        
        private object[] itemsField;

        /// <summary>
        /// type of the error
        /// </summary>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// unreachable targets
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute("wSOL", typeof(WarningSupportsOneLocation), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("wSC", typeof(WarningSameCoordinates), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("sORReachableObject", typeof(sORReachableObject), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateRouteResponse {
        
        private BaseException setErrorField;
        
        private routeWithOptions candidateField;
        
        private bool acceptedField;
        
        private bool acceptedFieldSpecified;
        
        private itemsChoiceType1[] itemsElementNameField;
        
        private object[] itemsField;

        /// <remarks/>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// the route candidate with options before calculating
        /// </summary>
        public routeWithOptions candidate {
            get {
                return this.candidateField;
            }
            set {
                this.candidateField = value;
            }
        }
        
        /// <remarks/>
        public bool accepted {
            get {
                return this.acceptedField;
            }
            set {
                this.acceptedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool acceptedSpecified {
            get {
                return this.acceptedFieldSpecified;
            }
            set {
                this.acceptedFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public itemsChoiceType1[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute("messages", typeof(messages), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("routingOptions", typeof(routingOptions), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("routeSummary", typeof(RouteSummary), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateRouteInfoResponse {
        
        private BaseException setErrorField;
        
        private RouteSummarySupportsOneLocation supportsOneLocationsField;
        
        private nextHopDestinationData[] nextHopDataField;
        
        private object[] itemsField;
        
        private ItemsType1[] itemsElementNameField;

        /// <summary>
        /// type of the error
        /// </summary>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// input parameters are ok but nextHopData are empty or not available
        /// </summary>
        public RouteSummarySupportsOneLocation supportsOneLocations {
            get {
                return this.supportsOneLocationsField;
            }
            set {
                this.supportsOneLocationsField = value;
            }
        }
        
        /// <summary>
        /// next hop data
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("nextHopData", typeof(nextHopDestinationData), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public nextHopDestinationData[] nextHopData {
            get {
                return this.nextHopDataField;
            }
            set {
                this.nextHopDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("nextHopTime", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("wSOL", typeof(WarningSupportsOneLocation))]
        [System.Xml.Serialization.XmlElementAttribute("wSC", typeof(WarningSameCoordinates))]
        [System.Xml.Serialization.XmlElementAttribute("nextHopDestinations", typeof(nextHopDestinationSupportsOneLocation))]
        [System.Xml.Serialization.XmlElementAttribute("nHDNR", typeof(nextHopDestinationNoRoute))]
        [System.Xml.Serialization.XmlElementAttribute("nHDRO", typeof(nextHopDestinationRangeOfDriving))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsType1[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class calculateTourResponse {
        
        private BaseException setErrorField;
        
        private tourWithOptions candidateField;
        
        private bool acceptedField;
        
        private object[] itemsField;
        
        private ItemsType2[] itemsElementNameField;
        
        private itemsChoiceType3[] itemsElement1NameField;

        /// <remarks/>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// the tour candidate with options before calculating
        /// </summary>
        public tourWithOptions candidate {
            get {
                return this.candidateField;
            }
            set {
                this.candidateField = value;
            }
        }
        
        /// <remarks/>
        public bool accepted {
            get {
                return this.acceptedField;
            }
            set {
                this.acceptedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("nextHopTime", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("wSOL", typeof(WarningSupportsOneLocation))]
        [System.Xml.Serialization.XmlElementAttribute("wSC", typeof(WarningSameCoordinates))]
        [System.Xml.Serialization.XmlElementAttribute("nextHopDestinations", typeof(nextHopDestinationSupportsOneLocation))]
        [System.Xml.Serialization.XmlElementAttribute("nHDNR", typeof(nextHopDestinationNoRoute))]
        [System.Xml.Serialization.XmlElementAttribute("nHDRO", typeof(nextHopDestinationRangeOfDriving))]
        [System.Xml.Serialization.XmlElementAttribute("messages", typeof(messages))]
        [System.Xml.Serialization.XmlElementAttribute("tourSummary", typeof(TourSummary))]
        [System.Xml.Serialization.XmlElementAttribute("routingOptions", typeof(routingOptions1))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsType2[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemsElement1Name")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public itemsChoiceType3[] ItemsElement1Name {
            get {
                return this.itemsElement1NameField;
            }
            set {
                this.itemsElement1NameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class fetchBulkRouteInfoResponse {
        
        private BaseException setErrorField;
        
        private object itemField;

        /// <summary>
        /// type of the error
        /// </summary>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// Contains the result of a bulk route calculation. Or throws an exception if the job is not in state 'FINISHED'.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class fetchMatrixInfoResponse {
        
        private BaseException setErrorField;
        
        private object itemField;

        /// <summary>
        /// type of the error
        /// </summary>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// contains the calculated matrix data.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class searchForReachableObjectsResponse {
        
        private BaseException setErrorField;
        
        private object[] itemsField;

        /// <summary>
        /// type of the error
        /// </summary>
        public BaseException SetError {
            get {
                return this.setErrorField;
            }
            set {
                this.setErrorField = value;
            }
        }
        
        /// <summary>
        /// unreachable targets
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.Xml.Serialization.XmlArrayItemAttribute("wSOL", typeof(WarningSupportsOneLocation), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("wSC", typeof(WarningSameCoordinates), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("sORReachableObject", typeof(sORReachableObject), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class startCalculateBulkRouteInfoResponse {
        
        private object itemField;

        /// <summary>
        /// ID of the scheduled job
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class startCalculateMatrixInfoResponse {
        
        private object itemField;

        /// <summary>
        /// ID of the scheduled job
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class watchJobResponse {
        
        private TransientVO itemField;

        /// <summary>
        /// the transient vo that describes the job
        /// </summary>
        public TransientVO item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class deleteJobResponse {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class stopJobResponse {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class targetSet_Type {
        
        private object[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("set", typeof(targetSetEntry), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("vectorSet", typeof(targetVectorSetEntry), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.9.8761.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AdvancedRouteResult))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class NumMatrixResult : RouteSummary {
        
        private NumMatrixCell[] crossProductMatrixField;
        
        private NumMatrixLine[] oneToNField;
        
        private NumMatrixLine[] nTo1Field;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("nodes", typeof(NumMatrixCell), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public NumMatrixCell[] crossProductMatrix {
            get {
                return this.crossProductMatrixField;
            }
            set {
                this.crossProductMatrixField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("line", typeof(NumMatrixLine), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public NumMatrixLine[] oneToN {
            get {
                return this.oneToNField;
            }
            set {
                this.oneToNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("line", typeof(NumMatrixLine), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public NumMatrixLine[] nTo1 {
            get {
                return this.nTo1Field;
            }
            set {
                this.nTo1Field = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.9.8761.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AdvancedRouteResult))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class SingleRouteResult : RouteSummary {
        
        private costTableLine[] itemsField;

        /// <summary>
        /// The route itself is split into polylines with coordinates.
        /// Each polyline contains a set of single costs as summary which are aggregated from its single_cost_lines.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("line", typeof(costTableLine), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public costTableLine[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.9.8752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class isochronePolygonResult : RouteSummary {
        
        private isochronePolygon[] isochroneField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("isochrone", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public isochronePolygon[] isochrone {
            get {
                return this.isochroneField;
            }
            set {
                this.isochroneField = value;
            }
        }
    }
}
