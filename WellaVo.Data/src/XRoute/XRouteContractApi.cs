using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace WellaVo.Data.XRoute
{
    using WellaVo.Data.XLocate;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmissionsHBEFA32))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmissionsHBEFA31))]
    public class Emissions : TransientVO {
        
        private double ammoniaField;
        
        private double benzeneField;
        
        private double carbonDioxideField;
        
        private double carbonMonoxideField;
        
        private double fuelField;
        
        private double hydrocarbonsField;
        
        private double hydrocarbonsExMethaneField;
        
        private double leadField;
        
        private double methaneField;
        
        private double nitrogenOxidesField;
        
        private double nitrousOxideField;
        
        private double particlesField;
        
        private double sulphurDioxideField;
        
        private double tolueneField;
        
        private double xyleneField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ammonia {
            get {
                return this.ammoniaField;
            }
            set {
                if ((this.ammoniaField == value) != true) {
                    this.ammoniaField = value;
                    this.RaisePropertyChanged("ammonia");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double benzene {
            get {
                return this.benzeneField;
            }
            set {
                if ((this.benzeneField == value) != true) {
                    this.benzeneField = value;
                    this.RaisePropertyChanged("benzene");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double carbonDioxide {
            get {
                return this.carbonDioxideField;
            }
            set {
                if ((this.carbonDioxideField == value) != true) {
                    this.carbonDioxideField = value;
                    this.RaisePropertyChanged("carbonDioxide");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double carbonMonoxide {
            get {
                return this.carbonMonoxideField;
            }
            set {
                if ((this.carbonMonoxideField == value) != true) {
                    this.carbonMonoxideField = value;
                    this.RaisePropertyChanged("carbonMonoxide");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double fuel {
            get {
                return this.fuelField;
            }
            set {
                if ((this.fuelField == value) != true) {
                    this.fuelField = value;
                    this.RaisePropertyChanged("fuel");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double hydrocarbons {
            get {
                return this.hydrocarbonsField;
            }
            set {
                if ((this.hydrocarbonsField == value) != true) {
                    this.hydrocarbonsField = value;
                    this.RaisePropertyChanged("hydrocarbons");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double hydrocarbonsExMethane {
            get {
                return this.hydrocarbonsExMethaneField;
            }
            set {
                if ((this.hydrocarbonsExMethaneField == value) != true) {
                    this.hydrocarbonsExMethaneField = value;
                    this.RaisePropertyChanged("hydrocarbonsExMethane");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double lead {
            get {
                return this.leadField;
            }
            set {
                if ((this.leadField == value) != true) {
                    this.leadField = value;
                    this.RaisePropertyChanged("lead");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double methane {
            get {
                return this.methaneField;
            }
            set {
                if ((this.methaneField == value) != true) {
                    this.methaneField = value;
                    this.RaisePropertyChanged("methane");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nitrogenOxides {
            get {
                return this.nitrogenOxidesField;
            }
            set {
                if ((this.nitrogenOxidesField == value) != true) {
                    this.nitrogenOxidesField = value;
                    this.RaisePropertyChanged("nitrogenOxides");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nitrousOxide {
            get {
                return this.nitrousOxideField;
            }
            set {
                if ((this.nitrousOxideField == value) != true) {
                    this.nitrousOxideField = value;
                    this.RaisePropertyChanged("nitrousOxide");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double particles {
            get {
                return this.particlesField;
            }
            set {
                if ((this.particlesField == value) != true) {
                    this.particlesField = value;
                    this.RaisePropertyChanged("particles");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double sulphurDioxide {
            get {
                return this.sulphurDioxideField;
            }
            set {
                if ((this.sulphurDioxideField == value) != true) {
                    this.sulphurDioxideField = value;
                    this.RaisePropertyChanged("sulphurDioxide");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double toluene {
            get {
                return this.tolueneField;
            }
            set {
                if ((this.tolueneField == value) != true) {
                    this.tolueneField = value;
                    this.RaisePropertyChanged("toluene");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double xylene {
            get {
                return this.xyleneField;
            }
            set {
                if ((this.xyleneField == value) != true) {
                    this.xyleneField = value;
                    this.RaisePropertyChanged("xylene");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class EmissionsHBEFA32 : Emissions {
        
        private double fossilCarbonDioxideField;
        
        private double nitrogenDioxideField;
        
        private double particleNumberField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double fossilCarbonDioxide {
            get {
                return this.fossilCarbonDioxideField;
            }
            set {
                if ((this.fossilCarbonDioxideField == value) != true) {
                    this.fossilCarbonDioxideField = value;
                    this.RaisePropertyChanged("fossilCarbonDioxide");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nitrogenDioxide {
            get {
                return this.nitrogenDioxideField;
            }
            set {
                if ((this.nitrogenDioxideField == value) != true) {
                    this.nitrogenDioxideField = value;
                    this.RaisePropertyChanged("nitrogenDioxide");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double particleNumber {
            get {
                return this.particleNumberField;
            }
            set {
                if ((this.particleNumberField == value) != true) {
                    this.particleNumberField = value;
                    this.RaisePropertyChanged("particleNumber");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class EmissionsHBEFA31 : Emissions {
        
        private double fossilCarbonDioxideField;
        
        private double nitrogenDioxideField;
        
        private double particleNumberField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double fossilCarbonDioxide {
            get {
                return this.fossilCarbonDioxideField;
            }
            set {
                if ((this.fossilCarbonDioxideField == value) != true) {
                    this.fossilCarbonDioxideField = value;
                    this.RaisePropertyChanged("fossilCarbonDioxide");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double nitrogenDioxide {
            get {
                return this.nitrogenDioxideField;
            }
            set {
                if ((this.nitrogenDioxideField == value) != true) {
                    this.nitrogenDioxideField = value;
                    this.RaisePropertyChanged("nitrogenDioxide");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double particleNumber {
            get {
                return this.particleNumberField;
            }
            set {
                if ((this.particleNumberField == value) != true) {
                    this.particleNumberField = value;
                    this.RaisePropertyChanged("particleNumber");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ExtWayPoint : WayPoint {
        
        private int exitAngleField;
        
        private int exitAngleNorthField;
        
        private int linkingDistanceField;
        
        private int linkingRouteListSegmentIdxField;
        
        private int linkingTimeField;
        
        private string manoeuvreDescField;
        
        private ManoeuvreType manoeuvreTypeField;
        
        private TurnOrient turnOrientField;
        
        private TurnWeight turnWeightField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int exitAngle {
            get {
                return this.exitAngleField;
            }
            set {
                if ((this.exitAngleField.Equals(value) != true)) {
                    this.exitAngleField = value;
                    this.RaisePropertyChanged("exitAngle");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int exitAngleNorth {
            get {
                return this.exitAngleNorthField;
            }
            set {
                if ((this.exitAngleNorthField.Equals(value) != true)) {
                    this.exitAngleNorthField = value;
                    this.RaisePropertyChanged("exitAngleNorth");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int linkingDistance {
            get {
                return this.linkingDistanceField;
            }
            set {
                if ((this.linkingDistanceField.Equals(value) != true)) {
                    this.linkingDistanceField = value;
                    this.RaisePropertyChanged("linkingDistance");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int linkingRouteListSegmentIdx {
            get {
                return this.linkingRouteListSegmentIdxField;
            }
            set {
                if ((this.linkingRouteListSegmentIdxField.Equals(value) != true)) {
                    this.linkingRouteListSegmentIdxField = value;
                    this.RaisePropertyChanged("linkingRouteListSegmentIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int linkingTime {
            get {
                return this.linkingTimeField;
            }
            set {
                if ((this.linkingTimeField.Equals(value) != true)) {
                    this.linkingTimeField = value;
                    this.RaisePropertyChanged("linkingTime");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string manoeuvreDesc {
            get {
                return this.manoeuvreDescField;
            }
            set {
                if ((string.Equals(this.manoeuvreDescField, value) != true)) {
                    this.manoeuvreDescField = value;
                    this.RaisePropertyChanged("manoeuvreDesc");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ManoeuvreType manoeuvreType {
            get {
                return this.manoeuvreTypeField;
            }
            set {
                if ((this.manoeuvreTypeField.Equals(value) != true)) {
                    this.manoeuvreTypeField = value;
                    this.RaisePropertyChanged("manoeuvreType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TurnOrient turnOrient {
            get {
                return this.turnOrientField;
            }
            set {
                if ((this.turnOrientField.Equals(value) != true)) {
                    this.turnOrientField = value;
                    this.RaisePropertyChanged("turnOrient");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TurnWeight turnWeight {
            get {
                return this.turnWeightField;
            }
            set {
                if ((this.turnWeightField.Equals(value) != true)) {
                    this.turnWeightField = value;
                    this.RaisePropertyChanged("turnWeight");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ManoeuvreGroup : TransientVO {
        
        private BoundingRectangle extendField;
        
        private int fromIdxField;
        
        private int toIdxField;
        
        private ManoeuvreGroupType typeField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public BoundingRectangle extend {
            get {
                return this.extendField;
            }
            set {
                if ((object.Equals(this.extendField, value) != true)) {
                    this.extendField = value;
                    this.RaisePropertyChanged("extend");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int fromIdx {
            get {
                return this.fromIdxField;
            }
            set {
                if ((this.fromIdxField.Equals(value) != true)) {
                    this.fromIdxField = value;
                    this.RaisePropertyChanged("fromIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int toIdx {
            get {
                return this.toIdxField;
            }
            set {
                if ((this.toIdxField.Equals(value) != true)) {
                    this.toIdxField = value;
                    this.RaisePropertyChanged("toIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ManoeuvreGroupType type {
            get {
                return this.typeField;
            }
            set {
                if ((this.typeField.Equals(value) != true)) {
                    this.typeField = value;
                    this.RaisePropertyChanged("type");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class BoundingRectangle : TransientVO {
        
        private Point leftBottomField;
        
        private Point rightTopField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public Point leftBottom {
            get {
                return this.leftBottomField;
            }
            set {
                if ((object.Equals(this.leftBottomField, value) != true)) {
                    this.leftBottomField = value;
                    this.RaisePropertyChanged("leftBottom");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public Point rightTop {
            get {
                return this.rightTopField;
            }
            set {
                if ((object.Equals(this.rightTopField, value) != true)) {
                    this.rightTopField = value;
                    this.RaisePropertyChanged("rightTop");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class Route : TransientVO {
        
        private BoundingRectangle[] wrappedBoundingRectanglesField;
        
        private CENEmissionScenarios cenEmissionsField;
        
        private DynamicInfo dynamicInfoField;
        
        private Emissions emissionsField;
        
        private RouteInfo infoField;
        
        private ManoeuvreGroup[] wrappedManoeuvreGroupField;
        
        private RouteManoeuvre[] wrappedManoeuvresField;
        
        private UniqueGeoID[] wrappedNodesField;
        
        private LineString polygonField;
        
        private RouteListSegment[] wrappedSegmentsField;
        
        private WayPoint[] wrappedStationsField;
        
        private string[] wrappedTextsField;
        
        private BoundingRectangle totalRectangleField;
        
        private Emissions vehicleRelatedEmissionsField;
        
        private string binaryPathDescField;
        
        private string extSegmentsField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public BoundingRectangle[] wrappedBoundingRectangles {
            get {
                return this.wrappedBoundingRectanglesField;
            }
            set {
                if ((object.ReferenceEquals(this.wrappedBoundingRectanglesField, value) != true)) {
                    this.wrappedBoundingRectanglesField = value;
                    this.RaisePropertyChanged("wrappedBoundingRectangles");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public CENEmissionScenarios cenEmissions {
            get {
                return this.cenEmissionsField;
            }
            set {
                if ((object.Equals(this.cenEmissionsField, value) != true)) {
                    this.cenEmissionsField = value;
                    this.RaisePropertyChanged("cenEmissions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public DynamicInfo dynamicInfo {
            get {
                return this.dynamicInfoField;
            }
            set {
                if ((object.Equals(this.dynamicInfoField, value) != true)) {
                    this.dynamicInfoField = value;
                    this.RaisePropertyChanged("dynamicInfo");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public Emissions emissions {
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public RouteInfo info {
            get {
                return this.infoField;
            }
            set {
                if ((object.Equals(this.infoField, value) != true)) {
                    this.infoField = value;
                    this.RaisePropertyChanged("info");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=5)]
        public ManoeuvreGroup[] wrappedManoeuvreGroup {
            get {
                return this.wrappedManoeuvreGroupField;
            }
            set {
                if ((object.ReferenceEquals(this.wrappedManoeuvreGroupField, value) != true)) {
                    this.wrappedManoeuvreGroupField = value;
                    this.RaisePropertyChanged("wrappedManoeuvreGroup");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=6)]
        public RouteManoeuvre[] wrappedManoeuvres {
            get {
                return this.wrappedManoeuvresField;
            }
            set {
                if ((object.ReferenceEquals(this.wrappedManoeuvresField, value) != true)) {
                    this.wrappedManoeuvresField = value;
                    this.RaisePropertyChanged("wrappedManoeuvres");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=7)]
        public UniqueGeoID[] wrappedNodes {
            get {
                return this.wrappedNodesField;
            }
            set {
                if ((object.ReferenceEquals(this.wrappedNodesField, value) != true)) {
                    this.wrappedNodesField = value;
                    this.RaisePropertyChanged("wrappedNodes");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public LineString polygon {
            get {
                return this.polygonField;
            }
            set {
                if ((object.Equals(this.polygonField, value) != true)) {
                    this.polygonField = value;
                    this.RaisePropertyChanged("polygon");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=9)]
        public RouteListSegment[] wrappedSegments {
            get {
                return this.wrappedSegmentsField;
            }
            set {
                if ((object.ReferenceEquals(this.wrappedSegmentsField, value) != true)) {
                    this.wrappedSegmentsField = value;
                    this.RaisePropertyChanged("wrappedSegments");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=10)]
        public WayPoint[] wrappedStations {
            get {
                return this.wrappedStationsField;
            }
            set {
                if ((object.ReferenceEquals(this.wrappedStationsField, value) != true)) {
                    this.wrappedStationsField = value;
                    this.RaisePropertyChanged("wrappedStations");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=11)]
        [System.Xml.Serialization.XmlArrayItemAttribute("String", Namespace="http://wrappertypes.service.jabba.ptvag.com")]
        public string[] wrappedTexts {
            get {
                return this.wrappedTextsField;
            }
            set {
                if ((object.ReferenceEquals(this.wrappedTextsField, value) != true)) {
                    this.wrappedTextsField = value;
                    this.RaisePropertyChanged("wrappedTexts");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public BoundingRectangle totalRectangle {
            get {
                return this.totalRectangleField;
            }
            set {
                if ((object.Equals(this.totalRectangleField, value) != true)) {
                    this.totalRectangleField = value;
                    this.RaisePropertyChanged("totalRectangle");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public Emissions vehicleRelatedEmissions {
            get {
                return this.vehicleRelatedEmissionsField;
            }
            set {
                if ((object.Equals(this.vehicleRelatedEmissionsField, value) != true)) {
                    this.vehicleRelatedEmissionsField = value;
                    this.RaisePropertyChanged("vehicleRelatedEmissions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string binaryPathDesc {
            get {
                return this.binaryPathDescField;
            }
            set {
                if ((string.Equals(this.binaryPathDescField, value) != true)) {
                    this.binaryPathDescField = value;
                    this.RaisePropertyChanged("binaryPathDesc");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string extSegments {
            get {
                return this.extSegmentsField;
            }
            set {
                if ((string.Equals(this.extSegmentsField, value) != true)) {
                    this.extSegmentsField = value;
                    this.RaisePropertyChanged("extSegments");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class DynamicInfo : TransientVO {
        
        private int distanceDiffField;

        private bool distanceDiffFieldSpecified;
        
        private int timeBenefitField;
        
        private int timeLossField;
        
        private int timeLoss2Field;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int distanceDiff {
            get {
                return this.distanceDiffField;
            }
            set {
                if ((this.distanceDiffField.Equals(value) != true)) {
                    this.distanceDiffField = value;
                    this.RaisePropertyChanged("distanceDiff");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool distanceDiffSpecified {
            get {
                return this.distanceDiffFieldSpecified;
            }
            set {
                if ((this.distanceDiffFieldSpecified.Equals(value) != true)) {
                    this.distanceDiffFieldSpecified = value;
                    this.RaisePropertyChanged("distanceDiffSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int timeBenefit {
            get {
                return this.timeBenefitField;
            }
            set {
                if ((this.timeBenefitField.Equals(value) != true)) {
                    this.timeBenefitField = value;
                    this.RaisePropertyChanged("timeBenefit");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int timeLoss {
            get {
                return this.timeLossField;
            }
            set {
                if ((this.timeLossField.Equals(value) != true)) {
                    this.timeLossField = value;
                    this.RaisePropertyChanged("timeLoss");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int timeLoss2 {
            get {
                return this.timeLoss2Field;
            }
            set {
                if ((this.timeLoss2Field.Equals(value) != true)) {
                    this.timeLoss2Field = value;
                    this.RaisePropertyChanged("timeLoss2");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class RouteManoeuvre : TransientVO {
        
        private BrunnelManoeuvre brunnelManoeuvreField;
        
        private ManoeuvreAttributes manoeuvreAttrField;
        
        private UrbanManoeuvre urbanlManoeuvreField;
        
        private DetailLevel detailLevelField;
        
        private int dirInfoIdxField;
        
        private InfoNodeType dirInfoNodeTypeField;
        
        private int exitAngleField;
        
        private int exitAngleNorthField;
        
        private int exitNrField;
        
        private int locInfoIdxField;
        
        private InfoNodeType locInfoNodeTypeField;
        
        private string manoeuvreDescField;
        
        private int manoeuvreGroupIdxField;
        
        private ManoeuvreType manoeuvreTypeField;
        
        private int predSegmentIdxField;
        
        private int routeListSegmentIdxField;
        
        private int succSegmentIdxField;
        
        private TurnOrient turnOrientField;
        
        private TurnWeight turnWeightField;
        
        private int viaIdxField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public BrunnelManoeuvre brunnelManoeuvre {
            get {
                return this.brunnelManoeuvreField;
            }
            set {
                if ((object.Equals(this.brunnelManoeuvreField, value) != true)) {
                    this.brunnelManoeuvreField = value;
                    this.RaisePropertyChanged("brunnelManoeuvre");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public ManoeuvreAttributes manoeuvreAttr {
            get {
                return this.manoeuvreAttrField;
            }
            set {
                if ((object.Equals(this.manoeuvreAttrField, value) != true)) {
                    this.manoeuvreAttrField = value;
                    this.RaisePropertyChanged("manoeuvreAttr");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public UrbanManoeuvre urbanlManoeuvre {
            get {
                return this.urbanlManoeuvreField;
            }
            set {
                if ((object.Equals(this.urbanlManoeuvreField, value) != true)) {
                    this.urbanlManoeuvreField = value;
                    this.RaisePropertyChanged("urbanlManoeuvre");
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
        public int dirInfoIdx {
            get {
                return this.dirInfoIdxField;
            }
            set {
                if ((this.dirInfoIdxField.Equals(value) != true)) {
                    this.dirInfoIdxField = value;
                    this.RaisePropertyChanged("dirInfoIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InfoNodeType dirInfoNodeType {
            get {
                return this.dirInfoNodeTypeField;
            }
            set {
                if ((this.dirInfoNodeTypeField.Equals(value) != true)) {
                    this.dirInfoNodeTypeField = value;
                    this.RaisePropertyChanged("dirInfoNodeType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int exitAngle {
            get {
                return this.exitAngleField;
            }
            set {
                if ((this.exitAngleField.Equals(value) != true)) {
                    this.exitAngleField = value;
                    this.RaisePropertyChanged("exitAngle");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int exitAngleNorth {
            get {
                return this.exitAngleNorthField;
            }
            set {
                if ((this.exitAngleNorthField.Equals(value) != true)) {
                    this.exitAngleNorthField = value;
                    this.RaisePropertyChanged("exitAngleNorth");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int exitNr {
            get {
                return this.exitNrField;
            }
            set {
                if ((this.exitNrField.Equals(value) != true)) {
                    this.exitNrField = value;
                    this.RaisePropertyChanged("exitNr");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int locInfoIdx {
            get {
                return this.locInfoIdxField;
            }
            set {
                if ((this.locInfoIdxField.Equals(value) != true)) {
                    this.locInfoIdxField = value;
                    this.RaisePropertyChanged("locInfoIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InfoNodeType locInfoNodeType {
            get {
                return this.locInfoNodeTypeField;
            }
            set {
                if ((this.locInfoNodeTypeField.Equals(value) != true)) {
                    this.locInfoNodeTypeField = value;
                    this.RaisePropertyChanged("locInfoNodeType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string manoeuvreDesc {
            get {
                return this.manoeuvreDescField;
            }
            set {
                if ((string.Equals(this.manoeuvreDescField, value) != true)) {
                    this.manoeuvreDescField = value;
                    this.RaisePropertyChanged("manoeuvreDesc");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int manoeuvreGroupIdx {
            get {
                return this.manoeuvreGroupIdxField;
            }
            set {
                if ((this.manoeuvreGroupIdxField.Equals(value) != true)) {
                    this.manoeuvreGroupIdxField = value;
                    this.RaisePropertyChanged("manoeuvreGroupIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ManoeuvreType manoeuvreType {
            get {
                return this.manoeuvreTypeField;
            }
            set {
                if ((this.manoeuvreTypeField.Equals(value) != true)) {
                    this.manoeuvreTypeField = value;
                    this.RaisePropertyChanged("manoeuvreType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int predSegmentIdx {
            get {
                return this.predSegmentIdxField;
            }
            set {
                if ((this.predSegmentIdxField.Equals(value) != true)) {
                    this.predSegmentIdxField = value;
                    this.RaisePropertyChanged("predSegmentIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int routeListSegmentIdx {
            get {
                return this.routeListSegmentIdxField;
            }
            set {
                if ((this.routeListSegmentIdxField.Equals(value) != true)) {
                    this.routeListSegmentIdxField = value;
                    this.RaisePropertyChanged("routeListSegmentIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int succSegmentIdx {
            get {
                return this.succSegmentIdxField;
            }
            set {
                if ((this.succSegmentIdxField.Equals(value) != true)) {
                    this.succSegmentIdxField = value;
                    this.RaisePropertyChanged("succSegmentIdx");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TurnOrient turnOrient {
            get {
                return this.turnOrientField;
            }
            set {
                if ((this.turnOrientField.Equals(value) != true)) {
                    this.turnOrientField = value;
                    this.RaisePropertyChanged("turnOrient");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TurnWeight turnWeight {
            get {
                return this.turnWeightField;
            }
            set {
                if ((this.turnWeightField.Equals(value) != true)) {
                    this.turnWeightField = value;
                    this.RaisePropertyChanged("turnWeight");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int viaIdx {
            get {
                return this.viaIdxField;
            }
            set {
                if ((this.viaIdxField.Equals(value) != true)) {
                    this.viaIdxField = value;
                    this.RaisePropertyChanged("viaIdx");
                }
            }
        }
    }
}
