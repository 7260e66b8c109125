#pragma warning disable 1591

namespace WellaVo.Data.XLocate {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatabaseException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TableNotFoundException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OptimisticRollbackException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConstraintViolationException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnexpectedException))]
    public partial class BaseException {
        
        private string idField;
        
        private string additionalDataField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string additionalData {
            get {
                return this.additionalDataField;
            }
            set {
                this.additionalDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public partial class DatabaseException : BaseException {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public partial class TableNotFoundException : DatabaseException {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public partial class OptimisticRollbackException : DatabaseException {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public partial class ConstraintViolationException : DatabaseException {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public partial class SystemException : BaseException {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public partial class UnexpectedException : BaseException {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class XLocateException : BaseException {
    }
    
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
    public partial class Features {
        
        private FeaturesFeature[] featureField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("feature", Order=0)]
        public FeaturesFeature[] feature {
            get {
                return this.featureField;
            }
            set {
                this.featureField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class FeaturesFeature {
        
        private string classificationField;
        
        private string nameField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string classification {
            get {
                return this.classificationField;
            }
            set {
                this.classificationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class InnerGeographicCoordinate {
        
        private double latitudeField;
        
        private double longitudeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public double latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public double longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class TransitInfo {
        
        private string earliestDepartureField;
        
        private string latestDepartureField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string earliestDeparture {
            get {
                return this.earliestDepartureField;
            }
            set {
                this.earliestDepartureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string latestDeparture {
            get {
                return this.latestDepartureField;
            }
            set {
                this.latestDepartureField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class DetailJobStatus {
        
        private string archivedAtField;
        
        private string createdAtField;
        
        private string finishedAtField;
        
        private string idField;
        
        private string modifiedAtField;
        
        private double progressField;
        
        private string startedAtField;
        
        private int statusField;
        
        private int versionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string archivedAt {
            get {
                return this.archivedAtField;
            }
            set {
                this.archivedAtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string createdAt {
            get {
                return this.createdAtField;
            }
            set {
                this.createdAtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string finishedAt {
            get {
                return this.finishedAtField;
            }
            set {
                this.finishedAtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string modifiedAt {
            get {
                return this.modifiedAtField;
            }
            set {
                this.modifiedAtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public double progress {
            get {
                return this.progressField;
            }
            set {
                this.progressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string startedAt {
            get {
                return this.startedAtField;
            }
            set {
                this.startedAtField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
    public partial class TransientVO {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class fetchAddressResponsesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transientResponse", IsNullable=false)]
        public TransientVO[] in0;
        
        /// <remarks/>
        public fetchAddressResponsesRequest() {
        }
        
        /// <remarks/>
        public fetchAddressResponsesRequest(TransientVO[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class fetchAddressResponsesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("jobStatus", IsNullable=false)]
        public JobStatus[] @return;
        
        /// <remarks/>
        public fetchAddressResponsesResponse() {
        }
        
        /// <remarks/>
        public fetchAddressResponsesResponse(JobStatus[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class fetchPoiAddressResponsesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transientResponse", IsNullable=false)]
        public TransientVO[] in0;
        
        /// <remarks/>
        public fetchPoiAddressResponsesRequest() {
        }
        
        /// <remarks/>
        public fetchPoiAddressResponsesRequest(TransientVO[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class fetchPoiAddressResponsesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("jobStatus", IsNullable=false)]
        public JobStatus[] @return;
        
        /// <remarks/>
        public fetchPoiAddressResponsesResponse() {
        }
        
        /// <remarks/>
        public fetchPoiAddressResponsesResponse(JobStatus[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findAddressRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public double in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public double in1;
        
        /// <remarks/>
        public findAddressRequest() {
        }
        
        /// <remarks/>
        public findAddressRequest(double in0, double in1) {
            this.in0 = in0;
            this.in1 = in1;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findAddressResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("candidate", IsNullable=false)]
        public FindAddressResultVO_sp[] @return;
        
        /// <remarks/>
        public findAddressResponse() {
        }
        
        /// <remarks/>
        public findAddressResponse(FindAddressResultVO_sp[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findAddressByTextRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public string in0;
        
        /// <remarks/>
        public findAddressByTextRequest() {
        }
        
        /// <remarks/>
        public findAddressByTextRequest(string in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findAddressByTextResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("candidate", IsNullable=false)]
        public FindAddressResultVO_sp[] @return;
        
        /// <remarks/>
        public findAddressByTextResponse() {
        }
        
        /// <remarks/>
        public findAddressByTextResponse(FindAddressResultVO_sp[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findAddressesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("request", IsNullable=false)]
        public InnerGeographicCoordinateOptDepartureTime[] in0;
        
        /// <remarks/>
        public findAddressesRequest() {
        }
        
        /// <remarks/>
        public findAddressesRequest(InnerGeographicCoordinateOptDepartureTime[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findAddressesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("result", IsNullable=false)]
        public FindAddressResultVO_sp[] @return;
        
        /// <remarks/>
        public findAddressesResponse() {
        }
        
        /// <remarks/>
        public findAddressesResponse(FindAddressResultVO_sp[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findCombinedTransportByLocationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public System.Nullable<int> in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public string in1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=2)]
        public InnerGeographicCoordinate in2;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=3)]
        public InnerGeographicCoordinate in3;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=4)]
        public bool in4;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=5)]
        public double maxWalkDist;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=6)]
        public CombinedTransportParamsDepartureTime in5;
        
        /// <remarks/>
        public findCombinedTransportByLocationRequest() {
        }
        
        /// <remarks/>
        public findCombinedTransportByLocationRequest(System.Nullable<int> in0, string in1, InnerGeographicCoordinate in2, InnerGeographicCoordinate in3, bool in4, double maxWalkDist, CombinedTransportParamsDepartureTime in5) {
            this.in0 = in0;
            this.in1 = in1;
            this.in2 = in2;
            this.in3 = in3;
            this.in4 = in4;
            this.maxWalkDist = maxWalkDist;
            this.in5 = in5;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findCombinedTransportByLocationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public CombinedTransportResultVO @return;
        
        /// <remarks/>
        public findCombinedTransportByLocationResponse() {
        }
        
        /// <remarks/>
        public findCombinedTransportByLocationResponse(CombinedTransportResultVO @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findLocationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public string in0;
        
        /// <remarks/>
        public findLocationRequest() {
        }
        
        /// <remarks/>
        public findLocationRequest(string in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findLocationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("candidate", IsNullable=false)]
        public FindLocationByIdResultVO_sp[] @return;
        
        /// <remarks/>
        public findLocationResponse() {
        }
        
        /// <remarks/>
        public findLocationResponse(FindLocationByIdResultVO_sp[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findLocationsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("id", IsNullable=false)]
        public string[] in0;
        
        /// <remarks/>
        public findLocationsRequest() {
        }
        
        /// <remarks/>
        public findLocationsRequest(string[] in0) {
            this.in0 = in0;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findLocationsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("result", IsNullable=false)]
        public FindLocationByIdResultVO_sp[] @return;
        
        /// <remarks/>
        public findLocationsResponse() {
        }
        
        /// <remarks/>
        public findLocationsResponse(FindLocationByIdResultVO_sp[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findObjectByTextRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("type", IsNullable=false)]
        public int[] in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public string in1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=2)]
        public int in2;
        
        /// <remarks/>
        public findObjectByTextRequest() {
        }
        
        /// <remarks/>
        public findObjectByTextRequest(int[] in0, string in1, int in2) {
            this.in0 = in0;
            this.in1 = in1;
            this.in2 = in2;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findObjectByTextResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("candidate", IsNullable=false)]
        public FindObjectByTextResultVO_sp[] @return;
        
        /// <remarks/>
        public findObjectByTextResponse() {
        }
        
        /// <remarks/>
        public findObjectByTextResponse(FindObjectByTextResultVO_sp[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findPoiByAddressRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public string in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public int in1;
        
        /// <remarks/>
        public findPoiByAddressRequest() {
        }
        
        /// <remarks/>
        public findPoiByAddressRequest(string in0, int in1) {
            this.in0 = in0;
            this.in1 = in1;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findPoiByAddressResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("poi", IsNullable=false)]
        public PoiResultVO_sp[] @return;
        
        /// <remarks/>
        public findPoiByAddressResponse() {
        }
        
        /// <remarks/>
        public findPoiByAddressResponse(PoiResultVO_sp[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findPoiByAddressesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("id", IsNullable=false)]
        public string[] in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public int in1;
        
        /// <remarks/>
        public findPoiByAddressesRequest() {
        }
        
        /// <remarks/>
        public findPoiByAddressesRequest(string[] in0, int in1) {
            this.in0 = in0;
            this.in1 = in1;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findPoiByAddressesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transientResult", IsNullable=false)]
        public TransientVO[] @return;
        
        /// <remarks/>
        public findPoiByAddressesResponse() {
        }
        
        /// <remarks/>
        public findPoiByAddressesResponse(TransientVO[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findPoiByLocationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        public double in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public double in1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=2)]
        public int in2;
        
        /// <remarks/>
        public findPoiByLocationRequest() {
        }
        
        /// <remarks/>
        public findPoiByLocationRequest(double in0, double in1, int in2) {
            this.in0 = in0;
            this.in1 = in1;
            this.in2 = in2;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findPoiByLocationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("poi", IsNullable=false)]
        public PoiResultVO_sp[] @return;
        
        /// <remarks/>
        public findPoiByLocationResponse() {
        }
        
        /// <remarks/>
        public findPoiByLocationResponse(PoiResultVO_sp[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findPoiByLocationsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("request", IsNullable=false)]
        public InnerGeographicCoordinate[] in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public int in1;
        
        /// <remarks/>
        public findPoiByLocationsRequest() {
        }
        
        /// <remarks/>
        public findPoiByLocationsRequest(InnerGeographicCoordinate[] in0, int in1) {
            this.in0 = in0;
            this.in1 = in1;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findPoiByLocationsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("transientResult", IsNullable=false)]
        public TransientVO[] @return;
        
        /// <remarks/>
        public findPoiByLocationsResponse() {
        }
        
        /// <remarks/>
        public findPoiByLocationsResponse(TransientVO[] @return) {
            this.@return = @return;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findSuggestionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("type", IsNullable=false)]
        public int[] in0;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=1)]
        public string in1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=2)]
        public int in2;
        
        /// <remarks/>
        public findSuggestionRequest() {
        }
        
        /// <remarks/>
        public findSuggestionRequest(int[] in0, string in1, int in2) {
            this.in0 = in0;
            this.in1 = in1;
            this.in2 = in2;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class findSuggestionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("text", IsNullable=false)]
        public string[] @return;
        
        /// <remarks/>
        public findSuggestionResponse() {
        }
        
        /// <remarks/>
        public findSuggestionResponse(string[] @return) {
            this.@return = @return;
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
