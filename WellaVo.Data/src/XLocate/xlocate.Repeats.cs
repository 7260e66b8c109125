#pragma warning disable 1591

namespace WellaVo.Data.XLocate {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public partial class XServiceException : BaseException {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class JobStatus {
        
        private string finishedAtField;
        
        private string idField;
        
        private double progressField;
        
        private int statusField;
        
        private int versionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string finishedAt {
            get {
                return this.finishedAtField;
            }
            set {
                this.finishedAtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double progress {
            get {
                return this.progressField;
            }
            set {
                this.progressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class matchAddressRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public InnerAddressMatch in0;
        
        /// <remarks/>
        public matchAddressRequest() {
        }
        
        /// <remarks/>
        public matchAddressRequest(InnerAddressMatch in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class matchAddressResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public MatchAddressResultVO @return;
        
        /// <remarks/>
        public matchAddressResponse() {
        }
        
        /// <remarks/>
        public matchAddressResponse(MatchAddressResultVO @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class matchAddressesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("request", IsNullable=false)]
        public InnerAddressMatch[] in0;
        
        /// <remarks/>
        public matchAddressesRequest() {
        }
        
        /// <remarks/>
        public matchAddressesRequest(InnerAddressMatch[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class matchAddressesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("match", IsNullable=false)]
        public MatchAddressResultVO[] @return;
        
        /// <remarks/>
        public matchAddressesResponse() {
        }
        
        /// <remarks/>
        public matchAddressesResponse(MatchAddressResultVO[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class matchLocationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public string in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public bool in1;
        
        /// <remarks/>
        public matchLocationRequest() {
        }
        
        /// <remarks/>
        public matchLocationRequest(string in0, bool in1) {
            this.in0 = in0;
            this.in1 = in1;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class matchLocationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("match", IsNullable=false)]
        public MatchLocationsResultVO[] @return;
        
        /// <remarks/>
        public matchLocationResponse() {
        }
        
        /// <remarks/>
        public matchLocationResponse(MatchLocationsResultVO[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class matchLocationsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("request", IsNullable=false)]
        public InnerLocationsMatch[] in0;
        
        /// <remarks/>
        public matchLocationsRequest() {
        }
        
        /// <remarks/>
        public matchLocationsRequest(InnerLocationsMatch[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class matchLocationsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("match", IsNullable=false)]
        public MatchLocationsResultVO[] @return;
        
        /// <remarks/>
        public matchLocationsResponse() {
        }
        
        /// <remarks/>
        public matchLocationsResponse(MatchLocationsResultVO[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class startFindAddressesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("request", IsNullable=false)]
        public InnerGeographicCoordinateOptDepartureTime[] in0;
        
        /// <remarks/>
        public startFindAddressesRequest() {
        }
        
        /// <remarks/>
        public startFindAddressesRequest(InnerGeographicCoordinateOptDepartureTime[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class startFindAddressesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transientResult", IsNullable=false)]
        public TransientVO[] @return;
        
        /// <remarks/>
        public startFindAddressesResponse() {
        }
        
        /// <remarks/>
        public startFindAddressesResponse(TransientVO[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class startFindLocationsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("id", IsNullable=false)]
        public string[] in0;
        
        /// <remarks/>
        public startFindLocationsRequest() {
        }
        
        /// <remarks/>
        public startFindLocationsRequest(string[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class startFindLocationsResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public TransientVO @return;
        
        /// <remarks/>
        public startFindLocationsResponse() {
        }
        
        /// <remarks/>
        public startFindLocationsResponse(TransientVO @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class startFindPoiByAddressesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("id", IsNullable=false)]
        public string[] in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public int in1;
        
        /// <remarks/>
        public startFindPoiByAddressesRequest() {
        }
        
        /// <remarks/>
        public startFindPoiByAddressesRequest(string[] in0, int in1) {
            this.in0 = in0;
            this.in1 = in1;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class startFindPoiByAddressesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transientResult", IsNullable=false)]
        public TransientVO[] @return;
        
        /// <remarks/>
        public startFindPoiByAddressesResponse() {
        }
        
        /// <remarks/>
        public startFindPoiByAddressesResponse(TransientVO[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class startFindPoiByLocationsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("request", IsNullable=false)]
        public InnerGeographicCoordinate[] in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public int in1;
        
        /// <remarks/>
        public startFindPoiByLocationsRequest() {
        }
        
        /// <remarks/>
        public startFindPoiByLocationsRequest(InnerGeographicCoordinate[] in0, int in1) {
            this.in0 = in0;
            this.in1 = in1;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class startFindPoiByLocationsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transientResult", IsNullable=false)]
        public TransientVO[] @return;
        
        /// <remarks/>
        public startFindPoiByLocationsResponse() {
        }
        
        /// <remarks/>
        public startFindPoiByLocationsResponse(TransientVO[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class watchJobRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transient", IsNullable=false)]
        public TransientVO[] in0;
        
        /// <remarks/>
        public watchJobRequest() {
        }
        
        /// <remarks/>
        public watchJobRequest(TransientVO[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class watchJobResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public DetailJobStatus[] @return;
        
        /// <remarks/>
        public watchJobResponse() {
        }
        
        /// <remarks/>
        public watchJobResponse(DetailJobStatus[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class deleteJobRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transient", IsNullable=false)]
        public TransientVO[] in0;
        
        /// <remarks/>
        public deleteJobRequest() {
        }
        
        /// <remarks/>
        public deleteJobRequest(TransientVO[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class deleteJobResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public JobStatus[] @return;
        
        /// <remarks/>
        public deleteJobResponse() {
        }
        
        /// <remarks/>
        public deleteJobResponse(JobStatus[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class stopJobRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transient", IsNullable=false)]
        public TransientVO[] in0;
        
        /// <remarks/>
        public stopJobRequest() {
        }
        
        /// <remarks/>
        public stopJobRequest(TransientVO[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class stopJobResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptv.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("detailJobStatus", IsNullable=false)]
        public DetailJobStatus[] @return;
        
        /// <remarks/>
        public stopJobResponse() {
        }
        
        /// <remarks/>
        public stopJobResponse(DetailJobStatus[] @return) {
            this.@return = @return;
        }
    }
}

#pragma warning restore 1591
