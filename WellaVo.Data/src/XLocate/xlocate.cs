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
        public DetailJobStatus[] @return;
        
        /// <remarks/>
        public fetchAddressResponsesResponse() {
        }
        
        /// <remarks/>
        public fetchAddressResponsesResponse(DetailJobStatus[] @return) {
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
        public DetailJobStatus[] @return;
        
        /// <remarks/>
        public fetchPoiAddressResponsesResponse() {
        }
        
        /// <remarks/>
        public fetchPoiAddressResponsesResponse(DetailJobStatus[] @return) {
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
    [System.ServiceModel.MessageContractAttribute(WrapperName="findAddressByText", WrapperNamespace="http://types.xlocate.xserver.ptvag.com", IsWrapped=true)]
    public partial class findAddressByTextRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string String_1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string String_2;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=2)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_3;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_4;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=4)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
        public ResultField[] ArrayOfResultField_5;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public CallerContext CallerContext_6;
        
        /// <remarks/>
        public findAddressByTextRequest() {
        }
        
        /// <remarks/>
        public findAddressByTextRequest(string String_1, string String_2, SearchOptionBase[] ArrayOfSearchOptionBase_3, SortOption[] ArrayOfSortOption_4, ResultField[] ArrayOfResultField_5, CallerContext CallerContext_6) {
            this.String_1 = String_1;
            this.String_2 = String_2;
            this.ArrayOfSearchOptionBase_3 = ArrayOfSearchOptionBase_3;
            this.ArrayOfSortOption_4 = ArrayOfSortOption_4;
            this.ArrayOfResultField_5 = ArrayOfResultField_5;
            this.CallerContext_6 = CallerContext_6;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="findAddressByTextResponse", WrapperNamespace="http://types.xlocate.xserver.ptvag.com", IsWrapped=true)]
    public partial class findAddressByTextResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AddressResponse result;
        
        /// <remarks/>
        public findAddressByTextResponse() {
        }
        
        /// <remarks/>
        public findAddressByTextResponse(AddressResponse result) {
            this.result = result;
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
    [System.ServiceModel.MessageContractAttribute(WrapperName="findLocation", WrapperNamespace="http://types.xlocate.xserver.ptvag.com", IsWrapped=true)]
    public partial class findLocationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public Location Location_1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
        public SearchOptionBase[] ArrayOfSearchOptionBase_2;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=2)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
        public SortOption[] ArrayOfSortOption_3;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://xlocate.xserver.ptvag.com")]
        public ResultField[] ArrayOfResultField_4;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=4)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public CallerContext CallerContext_5;
        
        /// <remarks/>
        public findLocationRequest() {
        }
        
        /// <remarks/>
        public findLocationRequest(Location Location_1, SearchOptionBase[] ArrayOfSearchOptionBase_2, SortOption[] ArrayOfSortOption_3, ResultField[] ArrayOfResultField_4, CallerContext CallerContext_5) {
            this.Location_1 = Location_1;
            this.ArrayOfSearchOptionBase_2 = ArrayOfSearchOptionBase_2;
            this.ArrayOfSortOption_3 = ArrayOfSortOption_3;
            this.ArrayOfResultField_4 = ArrayOfResultField_4;
            this.CallerContext_5 = CallerContext_5;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="findLocationResponse", WrapperNamespace="http://types.xlocate.xserver.ptvag.com", IsWrapped=true)]
    public partial class findLocationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://types.xlocate.xserver.ptvag.com", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AddressResponse result;
        
        /// <remarks/>
        public findLocationResponse() {
        }
        
        /// <remarks/>
        public findLocationResponse(AddressResponse result) {
            this.result = result;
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
    
}

#pragma warning restore 1591
