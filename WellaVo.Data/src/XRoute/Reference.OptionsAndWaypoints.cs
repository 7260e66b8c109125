namespace WellaVo.Data.XRoute {
    using WellaVo.Data.XLocate;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class DetailDescriptionOption : TransientVO {
        
        private DetailLevel minLevelField;
        
        private int radiusField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DetailLevel minLevel {
            get {
                return this.minLevelField;
            }
            set {
                if ((this.minLevelField.Equals(value) != true)) {
                    this.minLevelField = value;
                    this.RaisePropertyChanged("minLevel");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int radius {
            get {
                return this.radiusField;
            }
            set {
                if ((this.radiusField.Equals(value) != true)) {
                    this.radiusField = value;
                    this.RaisePropertyChanged("radius");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class CENEmissionConfiguration : TransientVO {
        
        private double actualFuelConsumptionForThisRouteField;
        
        private bool actualFuelConsumptionForThisRouteFieldSpecified;
        
        private CENVersion cenVersionField;
        
        private double fleetSpecificAverageFuelConsumptionField;
        
        private bool fleetSpecificAverageFuelConsumptionFieldSpecified;
        
        private double routeSpecificAverageFuelConsumptionField;
        
        private bool routeSpecificAverageFuelConsumptionFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double actualFuelConsumptionForThisRoute {
            get {
                return this.actualFuelConsumptionForThisRouteField;
            }
            set {
                if ((this.actualFuelConsumptionForThisRouteField != value)) {
                    this.actualFuelConsumptionForThisRouteField = value;
                    this.RaisePropertyChanged("actualFuelConsumptionForThisRoute");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool actualFuelConsumptionForThisRouteSpecified {
            get {
                return this.actualFuelConsumptionForThisRouteFieldSpecified;
            }
            set {
                if ((this.actualFuelConsumptionForThisRouteFieldSpecified.Equals(value) != true)) {
                    this.actualFuelConsumptionForThisRouteFieldSpecified = value;
                    this.RaisePropertyChanged("actualFuelConsumptionForThisRouteSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CENVersion cenVersion {
            get {
                return this.cenVersionField;
            }
            set {
                if ((this.cenVersionField.Equals(value) != true)) {
                    this.cenVersionField = value;
                    this.RaisePropertyChanged("cenVersion");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double fleetSpecificAverageFuelConsumption {
            get {
                return this.fleetSpecificAverageFuelConsumptionField;
            }
            set {
                if ((this.fleetSpecificAverageFuelConsumptionField != value)) {
                    this.fleetSpecificAverageFuelConsumptionField = value;
                    this.RaisePropertyChanged("fleetSpecificAverageFuelConsumption");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fleetSpecificAverageFuelConsumptionSpecified {
            get {
                return this.fleetSpecificAverageFuelConsumptionFieldSpecified;
            }
            set {
                if ((this.fleetSpecificAverageFuelConsumptionFieldSpecified.Equals(value) != true)) {
                    this.fleetSpecificAverageFuelConsumptionFieldSpecified = value;
                    this.RaisePropertyChanged("fleetSpecificAverageFuelConsumptionSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double routeSpecificAverageFuelConsumption {
            get {
                return this.routeSpecificAverageFuelConsumptionField;
            }
            set {
                if ((this.routeSpecificAverageFuelConsumptionField != value)) {
                    this.routeSpecificAverageFuelConsumptionField = value;
                    this.RaisePropertyChanged("routeSpecificAverageFuelConsumption");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool routeSpecificAverageFuelConsumptionSpecified {
            get {
                return this.routeSpecificAverageFuelConsumptionFieldSpecified;
            }
            set {
                if ((this.routeSpecificAverageFuelConsumptionFieldSpecified.Equals(value) != true)) {
                    this.routeSpecificAverageFuelConsumptionFieldSpecified = value;
                    this.RaisePropertyChanged("routeSpecificAverageFuelConsumptionSpecified");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ResultListOptions : TransientVO {
        
        private CENEmissionConfiguration cenEmissionConfigurationField;
        
        private DetailDescriptionOption destDetailField;
        
        private EmissionType emissionsField;
        
        private HBEFAType hbefaTypeField;
        
        private DetailDescriptionOption startDetailField;
        
        private bool binaryPathDescField;
        
        private int boundingRectanglesCField;
        
        private int boundingRectanglesOffsetField;
        
        private bool brunnelManoeuvresField;
        
        private DetailLevel detailLevelField;
        
        private bool dynamicInfoField;
        
        private bool extSegmentsField;
        
        private bool extSegmentsFieldSpecified;
        
        private bool featureDescriptionsField;
        
        private bool featureDescriptionsFieldSpecified;
        
        private bool manoeuvreAttributesField;
        
        private double manoeuvreGroupRatioField;
        
        private bool manoeuvreGroupRatioFieldSpecified;
        
        private bool manoeuvreGroupsField;
        
        private bool manoeuvresField;
        
        private bool nodesField;
        
        private bool polygonField;
        
        private bool polygonElevationsField;
        
        private bool polygonElevationsFieldSpecified;
        
        private bool segmentAttributeNamedTollField;
        
        private bool segmentAttributeNamedTollFieldSpecified;
        
        private bool segmentAttributePiggybackField;
        
        private bool segmentAttributePiggybackFieldSpecified;
        
        private bool segmentAttributesField;
        
        private bool segmentsField;
        
        private bool speedLimitsField;
        
        private bool speedLimitsFieldSpecified;
        
        private bool textsField;
        
        private bool tollManoeuvresField;
        
        private bool totalRectangleField;
        
        private bool urbanManoeuvresField;
        
        private bool utcOffsetsField;
        
        private bool utcOffsetsFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public CENEmissionConfiguration cenEmissionConfiguration {
            get {
                return this.cenEmissionConfigurationField;
            }
            set {
                if ((object.Equals(this.cenEmissionConfigurationField, value) != true)) {
                    this.cenEmissionConfigurationField = value;
                    this.RaisePropertyChanged("cenEmissionConfiguration");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public DetailDescriptionOption destDetail {
            get {
                return this.destDetailField;
            }
            set {
                if ((object.Equals(this.destDetailField, value) != true)) {
                    this.destDetailField = value;
                    this.RaisePropertyChanged("destDetail");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2, IsNullable=true)]
        public EmissionType emissions {
            get {
                return this.emissionsField;
            }
            set {
                if ((object.Equals(this.emissionsField, value) != true)) {
                    this.emissionsField = value;
                    this.RaisePropertyChanged("emissions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3, IsNullable=true)]
        public HBEFAType hbefaType {
            get {
                return this.hbefaTypeField;
            }
            set {
                if ((object.Equals(this.hbefaTypeField, value) != true)) {
                    this.hbefaTypeField = value;
                    this.RaisePropertyChanged("hbefaType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4, IsNullable=true)]
        public DetailDescriptionOption startDetail {
            get {
                return this.startDetailField;
            }
            set {
                if ((object.Equals(this.startDetailField, value) != true)) {
                    this.startDetailField = value;
                    this.RaisePropertyChanged("startDetail");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool binaryPathDesc {
            get {
                return this.binaryPathDescField;
            }
            set {
                if ((this.binaryPathDescField.Equals(value) != true)) {
                    this.binaryPathDescField = value;
                    this.RaisePropertyChanged("binaryPathDesc");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int boundingRectanglesC {
            get {
                return this.boundingRectanglesCField;
            }
            set {
                if ((this.boundingRectanglesCField.Equals(value) != true)) {
                    this.boundingRectanglesCField = value;
                    this.RaisePropertyChanged("boundingRectanglesC");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int boundingRectanglesOffset {
            get {
                return this.boundingRectanglesOffsetField;
            }
            set {
                if ((this.boundingRectanglesOffsetField.Equals(value) != true)) {
                    this.boundingRectanglesOffsetField = value;
                    this.RaisePropertyChanged("boundingRectanglesOffset");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool brunnelManoeuvres {
            get {
                return this.brunnelManoeuvresField;
            }
            set {
                if ((this.brunnelManoeuvresField.Equals(value) != true)) {
                    this.brunnelManoeuvresField = value;
                    this.RaisePropertyChanged("brunnelManoeuvres");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DetailLevel detailLevel {
            get {
                return this.detailLevelField;
            }
            set {
                if ((this.detailLevelField.Equals(value) != true)) {
                    this.detailLevelField = value;
                    this.RaisePropertyChanged("detailLevel");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool dynamicInfo {
            get {
                return this.dynamicInfoField;
            }
            set {
                if ((this.dynamicInfoField.Equals(value) != true)) {
                    this.dynamicInfoField = value;
                    this.RaisePropertyChanged("dynamicInfo");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool extSegments {
            get {
                return this.extSegmentsField;
            }
            set {
                if ((this.extSegmentsField.Equals(value) != true)) {
                    this.extSegmentsField = value;
                    this.RaisePropertyChanged("extSegments");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool extSegmentsSpecified {
            get {
                return this.extSegmentsFieldSpecified;
            }
            set {
                if ((this.extSegmentsFieldSpecified.Equals(value) != true)) {
                    this.extSegmentsFieldSpecified = value;
                    this.RaisePropertyChanged("extSegmentsSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool featureDescriptions {
            get {
                return this.featureDescriptionsField;
            }
            set {
                if ((this.featureDescriptionsField.Equals(value) != true)) {
                    this.featureDescriptionsField = value;
                    this.RaisePropertyChanged("featureDescriptions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool featureDescriptionsSpecified {
            get {
                return this.featureDescriptionsFieldSpecified;
            }
            set {
                if ((this.featureDescriptionsFieldSpecified.Equals(value) != true)) {
                    this.featureDescriptionsFieldSpecified = value;
                    this.RaisePropertyChanged("featureDescriptionsSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool manoeuvreAttributes {
            get {
                return this.manoeuvreAttributesField;
            }
            set {
                if ((this.manoeuvreAttributesField.Equals(value) != true)) {
                    this.manoeuvreAttributesField = value;
                    this.RaisePropertyChanged("manoeuvreAttributes");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double manoeuvreGroupRatio {
            get {
                return this.manoeuvreGroupRatioField;
            }
            set {
                if ((this.manoeuvreGroupRatioField != value)) {
                    this.manoeuvreGroupRatioField = value;
                    this.RaisePropertyChanged("manoeuvreGroupRatio");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool manoeuvreGroupRatioSpecified {
            get {
                return this.manoeuvreGroupRatioFieldSpecified;
            }
            set {
                if ((this.manoeuvreGroupRatioFieldSpecified.Equals(value) != true)) {
                    this.manoeuvreGroupRatioFieldSpecified = value;
                    this.RaisePropertyChanged("manoeuvreGroupRatioSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool manoeuvreGroups {
            get {
                return this.manoeuvreGroupsField;
            }
            set {
                if ((this.manoeuvreGroupsField.Equals(value) != true)) {
                    this.manoeuvreGroupsField = value;
                    this.RaisePropertyChanged("manoeuvreGroups");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool manoeuvres {
            get {
                return this.manoeuvresField;
            }
            set {
                if ((this.manoeuvresField.Equals(value) != true)) {
                    this.manoeuvresField = value;
                    this.RaisePropertyChanged("manoeuvres");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool nodes {
            get {
                return this.nodesField;
            }
            set {
                if ((this.nodesField.Equals(value) != true)) {
                    this.nodesField = value;
                    this.RaisePropertyChanged("nodes");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool polygon {
            get {
                return this.polygonField;
            }
            set {
                if ((this.polygonField.Equals(value) != true)) {
                    this.polygonField = value;
                    this.RaisePropertyChanged("polygon");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool polygonElevations {
            get {
                return this.polygonElevationsField;
            }
            set {
                if ((this.polygonElevationsField.Equals(value) != true)) {
                    this.polygonElevationsField = value;
                    this.RaisePropertyChanged("polygonElevations");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool polygonElevationsSpecified {
            get {
                return this.polygonElevationsFieldSpecified;
            }
            set {
                if ((this.polygonElevationsFieldSpecified.Equals(value) != true)) {
                    this.polygonElevationsFieldSpecified = value;
                    this.RaisePropertyChanged("polygonElevationsSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool segmentAttributeNamedToll {
            get {
                return this.segmentAttributeNamedTollField;
            }
            set {
                if ((this.segmentAttributeNamedTollField.Equals(value) != true)) {
                    this.segmentAttributeNamedTollField = value;
                    this.RaisePropertyChanged("segmentAttributeNamedToll");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool segmentAttributeNamedTollSpecified {
            get {
                return this.segmentAttributeNamedTollFieldSpecified;
            }
            set {
                if ((this.segmentAttributeNamedTollFieldSpecified.Equals(value) != true)) {
                    this.segmentAttributeNamedTollFieldSpecified = value;
                    this.RaisePropertyChanged("segmentAttributeNamedTollSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool segmentAttributePiggyback {
            get {
                return this.segmentAttributePiggybackField;
            }
            set {
                if ((this.segmentAttributePiggybackField.Equals(value) != true)) {
                    this.segmentAttributePiggybackField = value;
                    this.RaisePropertyChanged("segmentAttributePiggyback");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool segmentAttributePiggybackSpecified {
            get {
                return this.segmentAttributePiggybackFieldSpecified;
            }
            set {
                if ((this.segmentAttributePiggybackFieldSpecified.Equals(value) != true)) {
                    this.segmentAttributePiggybackFieldSpecified = value;
                    this.RaisePropertyChanged("segmentAttributePiggybackSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool segmentAttributes {
            get {
                return this.segmentAttributesField;
            }
            set {
                if ((this.segmentAttributesField.Equals(value) != true)) {
                    this.segmentAttributesField = value;
                    this.RaisePropertyChanged("segmentAttributes");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool segments {
            get {
                return this.segmentsField;
            }
            set {
                if ((this.segmentsField.Equals(value) != true)) {
                    this.segmentsField = value;
                    this.RaisePropertyChanged("segments");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool speedLimits {
            get {
                return this.speedLimitsField;
            }
            set {
                if ((this.speedLimitsField.Equals(value) != true)) {
                    this.speedLimitsField = value;
                    this.RaisePropertyChanged("speedLimits");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool speedLimitsSpecified {
            get {
                return this.speedLimitsFieldSpecified;
            }
            set {
                if ((this.speedLimitsFieldSpecified.Equals(value) != true)) {
                    this.speedLimitsFieldSpecified = value;
                    this.RaisePropertyChanged("speedLimitsSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool texts {
            get {
                return this.textsField;
            }
            set {
                if ((this.textsField.Equals(value) != true)) {
                    this.textsField = value;
                    this.RaisePropertyChanged("texts");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool tollManoeuvres {
            get {
                return this.tollManoeuvresField;
            }
            set {
                if ((this.tollManoeuvresField.Equals(value) != true)) {
                    this.tollManoeuvresField = value;
                    this.RaisePropertyChanged("tollManoeuvres");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool totalRectangle {
            get {
                return this.totalRectangleField;
            }
            set {
                if ((this.totalRectangleField.Equals(value) != true)) {
                    this.totalRectangleField = value;
                    this.RaisePropertyChanged("totalRectangle");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool urbanManoeuvres {
            get {
                return this.urbanManoeuvresField;
            }
            set {
                if ((this.urbanManoeuvresField.Equals(value) != true)) {
                    this.urbanManoeuvresField = value;
                    this.RaisePropertyChanged("urbanManoeuvres");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool utcOffsets {
            get {
                return this.utcOffsetsField;
            }
            set {
                if ((this.utcOffsetsField.Equals(value) != true)) {
                    this.utcOffsetsField = value;
                    this.RaisePropertyChanged("utcOffsets");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool utcOffsetsSpecified {
            get {
                return this.utcOffsetsFieldSpecified;
            }
            set {
                if ((this.utcOffsetsFieldSpecified.Equals(value) != true)) {
                    this.utcOffsetsFieldSpecified = value;
                    this.RaisePropertyChanged("utcOffsetsSpecified");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ViaType : TransientVO {
        
        private ViaTypeEnum viaTypeField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ViaTypeEnum viaType {
            get {
                return this.viaTypeField;
            }
            set {
                if ((this.viaTypeField.Equals(value) != true)) {
                    this.viaTypeField = value;
                    this.RaisePropertyChanged("viaType");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class RoutingOption : TransientVO {
        
        private RoutingParameter parameterField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public RoutingParameter parameter {
            get {
                return this.parameterField;
            }
            set {
                if ((this.parameterField.Equals(value) != true)) {
                    this.parameterField = value;
                    this.RaisePropertyChanged("parameter");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                if ((string.Equals(this.valueField, value, System.StringComparison.Ordinal) != true)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TourPointDesc))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class WaypointDesc : TransientVO {
        
        private Point[] wrappedCoordsField;
        
        private UniqueGeoID nodeIDField;
        
        private RoutingOption[] wrappedRoutingOptionsField;
        
        private UniqueGeoID[] wrappedSegmentIDField;
        
        private VehicleOption[] wrappedVehicleOptionsField;
        
        private ViaType viaTypeField;
        
        private string combinedTransportIDField;
        
        private int fuzzyRadiusField;
        
        private int headingField;
        
        private bool headingFieldSpecified;
        
        private LinkType linkTypeField;
        
        private string streetField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://common.xserver.ptvag.com")]
        public Point[] wrappedCoords {
            get {
                return this.wrappedCoordsField;
            }
            set {
                if ((object.Equals(this.wrappedCoordsField, value) != true)) {
                    this.wrappedCoordsField = value;
                    this.RaisePropertyChanged("wrappedCoords");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public UniqueGeoID nodeID {
            get {
                return this.nodeIDField;
            }
            set {
                if ((object.Equals(this.nodeIDField, value) != true)) {
                    this.nodeIDField = value;
                    this.RaisePropertyChanged("nodeID");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2, IsNullable=true)]
        public RoutingOption[] wrappedRoutingOptions {
            get {
                return this.wrappedRoutingOptionsField;
            }
            set {
                if ((object.Equals(this.wrappedRoutingOptionsField, value) != true)) {
                    this.wrappedRoutingOptionsField = value;
                    this.RaisePropertyChanged("wrappedRoutingOptions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=3, IsNullable=true)]
        public UniqueGeoID[] wrappedSegmentID {
            get {
                return this.wrappedSegmentIDField;
            }
            set {
                if ((object.Equals(this.wrappedSegmentIDField, value) != true)) {
                    this.wrappedSegmentIDField = value;
                    this.RaisePropertyChanged("wrappedSegmentID");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4, IsNullable=true)]
        public VehicleOption[] wrappedVehicleOptions {
            get {
                return this.wrappedVehicleOptionsField;
            }
            set {
                if ((object.Equals(this.wrappedVehicleOptionsField, value) != true)) {
                    this.wrappedVehicleOptionsField = value;
                    this.RaisePropertyChanged("wrappedVehicleOptions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5, IsNullable=true)]
        public ViaType viaType {
            get {
                return this.viaTypeField;
            }
            set {
                if ((object.Equals(this.viaTypeField, value) != true)) {
                    this.viaTypeField = value;
                    this.RaisePropertyChanged("viaType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string combinedTransportID {
            get {
                return this.combinedTransportIDField;
            }
            set {
                if ((string.Equals(this.combinedTransportIDField, value, System.StringComparison.Ordinal) != true)) {
                    this.combinedTransportIDField = value;
                    this.RaisePropertyChanged("combinedTransportID");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int fuzzyRadius {
            get {
                return this.fuzzyRadiusField;
            }
            set {
                if ((this.fuzzyRadiusField.Equals(value) != true)) {
                    this.fuzzyRadiusField = value;
                    this.RaisePropertyChanged("fuzzyRadius");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int heading {
            get {
                return this.headingField;
            }
            set {
                if ((this.headingField.Equals(value) != true)) {
                    this.headingField = value;
                    this.RaisePropertyChanged("heading");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool headingSpecified {
            get {
                return this.headingFieldSpecified;
            }
            set {
                if ((this.headingFieldSpecified.Equals(value) != true)) {
                    this.headingFieldSpecified = value;
                    this.RaisePropertyChanged("headingSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LinkType linkType {
            get {
                return this.linkTypeField;
            }
            set {
                if ((this.linkTypeField.Equals(value) != true)) {
                    this.linkTypeField = value;
                    this.RaisePropertyChanged("linkType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string street {
            get {
                return this.streetField;
            }
            set {
                if ((string.Equals(this.streetField, value, System.StringComparison.Ordinal) != true)) {
                    this.streetField = value;
                    this.RaisePropertyChanged("street");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class TourPointDesc : WaypointDesc {
        
        private Interval[] wrappedOpeningIntervalsField;
        
        private bool completeServiceInIntervalsField;
        
        private int minUninterruptedServicePeriodField;
        
        private bool minUninterruptedServicePeriodFieldSpecified;
        
        private int servicePeriodField;
        
        private int siteIDField;
        
        private bool siteIDFieldSpecified;
        
        private bool useServicePeriodForRecreationField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public Interval[] wrappedOpeningIntervals {
            get {
                return this.wrappedOpeningIntervalsField;
            }
            set {
                if ((object.Equals(this.wrappedOpeningIntervalsField, value) != true)) {
                    this.wrappedOpeningIntervalsField = value;
                    this.RaisePropertyChanged("wrappedOpeningIntervals");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool completeServiceInIntervals {
            get {
                return this.completeServiceInIntervalsField;
            }
            set {
                if ((this.completeServiceInIntervalsField.Equals(value) != true)) {
                    this.completeServiceInIntervalsField = value;
                    this.RaisePropertyChanged("completeServiceInIntervals");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int minUninterruptedServicePeriod {
            get {
                return this.minUninterruptedServicePeriodField;
            }
            set {
                if ((this.minUninterruptedServicePeriodField.Equals(value) != true)) {
                    this.minUninterruptedServicePeriodField = value;
                    this.RaisePropertyChanged("minUninterruptedServicePeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool minUninterruptedServicePeriodSpecified {
            get {
                return this.minUninterruptedServicePeriodFieldSpecified;
            }
            set {
                if ((this.minUninterruptedServicePeriodFieldSpecified.Equals(value) != true)) {
                    this.minUninterruptedServicePeriodFieldSpecified = value;
                    this.RaisePropertyChanged("minUninterruptedServicePeriodSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int servicePeriod {
            get {
                return this.servicePeriodField;
            }
            set {
                if ((this.servicePeriodField.Equals(value) != true)) {
                    this.servicePeriodField = value;
                    this.RaisePropertyChanged("servicePeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int siteID {
            get {
                return this.siteIDField;
            }
            set {
                if ((this.siteIDField.Equals(value) != true)) {
                    this.siteIDField = value;
                    this.RaisePropertyChanged("siteID");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool siteIDSpecified {
            get {
                return this.siteIDFieldSpecified;
            }
            set {
                if ((this.siteIDFieldSpecified.Equals(value) != true)) {
                    this.siteIDFieldSpecified = value;
                    this.RaisePropertyChanged("siteIDSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool useServicePeriodForRecreation {
            get {
                return this.useServicePeriodForRecreationField;
            }
            set {
                if ((this.useServicePeriodForRecreationField.Equals(value) != true)) {
                    this.useServicePeriodForRecreationField = value;
                    this.RaisePropertyChanged("useServicePeriodForRecreation");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OptimisticRollbackException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TableNotFoundException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnexpectedException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RemoteAccessException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConstraintViolationException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatabaseException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DuplicateKeyException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RemoveException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectNotFoundException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FinderException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreateException))]
    public class SystemException : BaseException {
        
        public SystemException() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectNotFoundException))]
    public class FinderException : SystemException {
        
        public FinderException() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public class ObjectNotFoundException : FinderException {
        
        public ObjectNotFoundException() {
        }
    }
}
