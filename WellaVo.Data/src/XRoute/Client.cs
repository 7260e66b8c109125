namespace WellaVo.Data.XRoute {
    using System;
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class BrunnelManoeuvre : TransientVO {
        
        private int brunnelDistField;
        
        private int brunnelEndIdxField;
        
        private int brunnelIdxField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int brunnelDist {
            get {
                return this.brunnelDistField;
            }
            set {
                if ((this.brunnelDistField.Equals(value) != true)) {
                    this.brunnelDistField = value;
                    this.RaisePropertyChanged("brunnelDist");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int brunnelEndIdx {
            get {
                return this.brunnelEndIdxField;
            }
            set {
                if ((this.brunnelEndIdxField.Equals(value) != true)) {
                    this.brunnelEndIdxField = value;
                    this.RaisePropertyChanged("brunnelEndIdx");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int brunnelIdx {
            get {
                return this.brunnelIdxField;
            }
            set {
                if ((this.brunnelIdxField.Equals(value) != true)) {
                    this.brunnelIdxField = value;
                    this.RaisePropertyChanged("brunnelIdx");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ManoeuvreAttributes : TransientVO {
        
        private bool isBlockingEndField;
        
        private bool isBlockingStartField;
        
        private bool isBorderField;
        
        private bool isBrunnelEndField;
        
        private bool isBrunnelStartField;
        
        private bool isUrbanEndField;
        
        private bool isUrbanStartField;
        
        private bool tollRoadEndField;
        
        private bool tollRoadStartField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBlockingEnd {
            get {
                return this.isBlockingEndField;
            }
            set {
                if ((this.isBlockingEndField.Equals(value) != true)) {
                    this.isBlockingEndField = value;
                    this.RaisePropertyChanged("isBlockingEnd");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBlockingStart {
            get {
                return this.isBlockingStartField;
            }
            set {
                if ((this.isBlockingStartField.Equals(value) != true)) {
                    this.isBlockingStartField = value;
                    this.RaisePropertyChanged("isBlockingStart");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBorder {
            get {
                return this.isBorderField;
            }
            set {
                if ((this.isBorderField.Equals(value) != true)) {
                    this.isBorderField = value;
                    this.RaisePropertyChanged("isBorder");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBrunnelEnd {
            get {
                return this.isBrunnelEndField;
            }
            set {
                if ((this.isBrunnelEndField.Equals(value) != true)) {
                    this.isBrunnelEndField = value;
                    this.RaisePropertyChanged("isBrunnelEnd");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBrunnelStart {
            get {
                return this.isBrunnelStartField;
            }
            set {
                if ((this.isBrunnelStartField.Equals(value) != true)) {
                    this.isBrunnelStartField = value;
                    this.RaisePropertyChanged("isBrunnelStart");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isUrbanEnd {
            get {
                return this.isUrbanEndField;
            }
            set {
                if ((this.isUrbanEndField.Equals(value) != true)) {
                    this.isUrbanEndField = value;
                    this.RaisePropertyChanged("isUrbanEnd");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isUrbanStart {
            get {
                return this.isUrbanStartField;
            }
            set {
                if ((this.isUrbanStartField.Equals(value) != true)) {
                    this.isUrbanStartField = value;
                    this.RaisePropertyChanged("isUrbanStart");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool tollRoadEnd {
            get {
                return this.tollRoadEndField;
            }
            set {
                if ((this.tollRoadEndField.Equals(value) != true)) {
                    this.tollRoadEndField = value;
                    this.RaisePropertyChanged("tollRoadEnd");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool tollRoadStart {
            get {
                return this.tollRoadStartField;
            }
            set {
                if ((this.tollRoadStartField.Equals(value) != true)) {
                    this.tollRoadStartField = value;
                    this.RaisePropertyChanged("tollRoadStart");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class UrbanManoeuvre : TransientVO {
        
        private int additionalUrbanIdxField;
        
        private bool additionalUrbanIdxFieldSpecified;
        
        private int urbanIdxField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int additionalUrbanIdx {
            get {
                return this.additionalUrbanIdxField;
            }
            set {
                if ((this.additionalUrbanIdxField.Equals(value) != true)) {
                    this.additionalUrbanIdxField = value;
                    this.RaisePropertyChanged("additionalUrbanIdx");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool additionalUrbanIdxSpecified {
            get {
                return this.additionalUrbanIdxFieldSpecified;
            }
            set {
                if ((this.additionalUrbanIdxFieldSpecified.Equals(value) != true)) {
                    this.additionalUrbanIdxFieldSpecified = value;
                    this.RaisePropertyChanged("additionalUrbanIdxSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int urbanIdx {
            get {
                return this.urbanIdxField;
            }
            set {
                if ((this.urbanIdxField.Equals(value) != true)) {
                    this.urbanIdxField = value;
                    this.RaisePropertyChanged("urbanIdx");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class RouteListSegment : TransientVO {
        private CENEmissionScenarios cenEmissionsField;

        private Emissions emissionsField;

        private FeatureDescription[] wrappedFeatureDescriptionsField;

        private NormSpeed normSpeedField;

        private SegmentAttributes segmentAttrField;

        private SpeedLimits speedLimitsField;

        private string[] wrappedViolationsField;

        private int accDistField;

        private int accTimeField;

        private string countryCodeField;

        private int dirInfoIdxField;

        private int firstNodeIdxField;

        private int firstPolyIdxField;

        private int iuCodeField;

        private NetworkClass ncField;

        private int nodeCField;

        private int polyCField;

        private int streetNameIdxField;

        private int streetNoIdxField;

        private int utcOffsetField;

        private bool utcOffsetFieldSpecified;

        private int vCalcField;

        private bool vCalcFieldSpecified;

        private int vNormField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public CENEmissionScenarios cenEmissions
        {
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public Emissions emissions
        {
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

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=2)]
        public FeatureDescription[] wrappedFeatureDescriptions
        {
            get {
                return this.wrappedFeatureDescriptionsField;
            }
            set {
                if ((object.Equals(this.wrappedFeatureDescriptions, value) != true)) {
                    this.wrappedFeatureDescriptionsField = value;
                    this.RaisePropertyChanged("wrappedFeatureDescriptions");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public NormSpeed normSpeed
        {
            get {
                return this.normSpeedField;
            }
            set {
                if ((object.Equals(this.normSpeedField, value) != true)) {
                    this.normSpeedField = value;
                    this.RaisePropertyChanged("normSpeed");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public SegmentAttributes segmentAttr
        {
            get {
                return this.segmentAttrField;
            }
            set {
                if ((object.Equals(this.segmentAttrField, value) != true)) {
                    this.segmentAttrField = value;
                    this.RaisePropertyChanged("segmentAttr");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public SpeedLimits speedLimits
        {
            get {
                return this.speedLimitsField;
            }
            set {
                if ((object.Equals(this.speedLimitsField, value) != true)) {
                    this.speedLimitsField = value;
                    this.RaisePropertyChanged("speedLimits");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=6)]
        [System.Xml.Serialization.XmlArrayItemAttribute("String", Namespace="http://wrappertypes.service.jabba.ptvag.com")]
        public string[] wrappedViolations
        {
            get {
                return this.wrappedViolationsField;
            }
            set {
                if ((object.Equals(this.wrappedViolations, value) != true)) {
                    this.wrappedViolationsField = value;
                    this.RaisePropertyChanged("wrappedViolations");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int accDist {
            get {
                return this.accDistField;
            }
            set {
                if ((this.accDistField.Equals(value) != true)) {
                    this.accDistField = value;
                    this.RaisePropertyChanged("accDist");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int accTime {
            get {
                return this.accTimeField;
            }
            set {
                if ((this.accTimeField.Equals(value) != true)) {
                    this.accTimeField = value;
                    this.RaisePropertyChanged("accTime");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string countryCode {
            get {
                return this.countryCodeField;
            }
            set {
                if ((string.Equals(this.countryCodeField, value, System.StringComparison.Ordinal) != true)) {
                    this.countryCodeField = value;
                    this.RaisePropertyChanged("countryCode");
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
        public int firstNodeIdx {
            get {
                return this.firstNodeIdxField;
            }
            set {
                if ((this.firstNodeIdxField.Equals(value) != true)) {
                    this.firstNodeIdxField = value;
                    this.RaisePropertyChanged("firstNodeIdx");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int firstPolyIdx {
            get {
                return this.firstPolyIdxField;
            }
            set {
                if ((this.firstPolyIdxField.Equals(value) != true)) {
                    this.firstPolyIdxField = value;
                    this.RaisePropertyChanged("firstPolyIdx");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iuCode {
            get {
                return this.iuCodeField;
            }
            set {
                if ((this.iuCodeField.Equals(value) != true)) {
                    this.iuCodeField = value;
                    this.RaisePropertyChanged("iuCode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public NetworkClass nC {
            get {
                return this.ncField;
            }
            set {
                if ((this.ncField.Equals(value) != true)) {
                    this.ncField = value;
                    this.RaisePropertyChanged("nC");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int nodeC {
            get {
                return this.nodeCField;
            }
            set {
                if ((this.nodeCField.Equals(value) != true)) {
                    this.nodeCField = value;
                    this.RaisePropertyChanged("nodeC");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int polyC {
            get {
                return this.polyCField;
            }
            set {
                if ((this.polyCField.Equals(value) != true)) {
                    this.polyCField = value;
                    this.RaisePropertyChanged("polyC");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int streetNameIdx {
            get {
                return this.streetNameIdxField;
            }
            set {
                if ((this.streetNameIdxField.Equals(value) != true)) {
                    this.streetNameIdxField = value;
                    this.RaisePropertyChanged("streetNameIdx");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int streetNoIdx {
            get {
                return this.streetNoIdxField;
            }
            set {
                if ((this.streetNoIdxField.Equals(value) != true)) {
                    this.streetNoIdxField = value;
                    this.RaisePropertyChanged("streetNoIdx");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int utcOffset {
            get {
                return this.utcOffsetField;
            }
            set {
                if ((this.utcOffsetField.Equals(value) != true)) {
                    this.utcOffsetField = value;
                    this.RaisePropertyChanged("utcOffset");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool utcOffsetSpecified {
            get {
                return this.utcOffsetFieldSpecified;
            }
            set {
                if ((this.utcOffsetFieldSpecified.Equals(value) != true)) {
                    this.utcOffsetFieldSpecified = value;
                    this.RaisePropertyChanged("utcOffsetSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int vCalc {
            get {
                return this.vCalcField;
            }
            set {
                if ((this.vCalcField.Equals(value) != true)) {
                    this.vCalcField = value;
                    this.RaisePropertyChanged("vCalc");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vCalcSpecified {
            get {
                return this.vCalcFieldSpecified;
            }
            set {
                if ((this.vCalcFieldSpecified.Equals(value) != true)) {
                    this.vCalcFieldSpecified = value;
                    this.RaisePropertyChanged("vCalcSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int vNorm {
            get {
                return this.vNormField;
            }
            set {
                if ((this.vNormField.Equals(value) != true)) {
                    this.vNormField = value;
                    this.RaisePropertyChanged("vNorm");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class FeatureDescription : TransientVO {
        
        private string descriptionField;
        
        private string themeIdField;
        
        private string timeDomainField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                if ((string.Equals(this.descriptionField, value, System.StringComparison.Ordinal) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string themeId {
            get {
                return this.themeIdField;
            }
            set {
                if ((string.Equals(this.themeIdField, value, System.StringComparison.Ordinal) != true)) {
                    this.themeIdField = value;
                    this.RaisePropertyChanged("themeId");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string timeDomain {
            get {
                return this.timeDomainField;
            }
            set {
                if ((string.Equals(this.timeDomainField, value, System.StringComparison.Ordinal) != true)) {
                    this.timeDomainField = value;
                    this.RaisePropertyChanged("timeDomain");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class NormSpeed : TransientVO {
        
        private int normSpeedField;
        
        private NormSpeedType normSpeedTypeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int normSpeed {
            get {
                return this.normSpeedField;
            }
            set {
                if ((this.normSpeedField.Equals(value) != true)) {
                    this.normSpeedField = value;
                    this.RaisePropertyChanged("normSpeed");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public NormSpeedType normSpeedType {
            get {
                return this.normSpeedTypeField;
            }
            set {
                if ((this.normSpeedTypeField.Equals(value) != true)) {
                    this.normSpeedTypeField = value;
                    this.RaisePropertyChanged("normSpeedType");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class SegmentAttributes : TransientVO {
        
        private string additionalInfoField;
        
        private string additionalREField;
        
        private BrunnelCode brunnelCodeField;
        
        private bool hasExtraTollField;
        
        private bool hasNamedTollField;
        
        private bool hasNamedTollFieldSpecified;

        private bool hasSeparatorField;

        private bool hasTollCarField;

        private bool hasTollTruckField;

        private bool hasVignetteCarField;

        private bool hasVignetteTruckField;

        private bool isBlockedCarField;

        private bool isBlockedTruckField;

        private bool isFerryField;

        private bool isPedestrianZoneField;

        private bool isPiggybackField;

        private bool isPiggybackFieldSpecified;

        private string lowEmissionZoneTypeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string additionalInfo {
            get {
                return this.additionalInfoField;
            }
            set {
                if ((string.Equals(this.additionalInfoField, value, System.StringComparison.Ordinal) != true)) {
                    this.additionalInfoField = value;
                    this.RaisePropertyChanged("additionalInfo");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string additionalRE {
            get {
                return this.additionalREField;
            }
            set {
                if ((string.Equals(this.additionalREField, value, System.StringComparison.Ordinal) != true)) {
                    this.additionalREField = value;
                    this.RaisePropertyChanged("additionalRE");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public BrunnelCode brunnelCode {
            get {
                return this.brunnelCodeField;
            }
            set {
                if ((this.brunnelCodeField.Equals(value) != true)) {
                    this.brunnelCodeField = value;
                    this.RaisePropertyChanged("brunnelCode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasExtraToll {
            get {
                return this.hasExtraTollField;
            }
            set {
                if ((this.hasExtraTollField.Equals(value) != true)) {
                    this.hasExtraTollField = value;
                    this.RaisePropertyChanged("hasExtraToll");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasNamedToll {
            get {
                return this.hasNamedTollField;
            }
            set {
                if ((this.hasNamedTollField.Equals(value) != true)) {
                    this.hasNamedTollField = value;
                    this.RaisePropertyChanged("hasNamedToll");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hasNamedTollSpecified {
            get {
                return this.hasNamedTollFieldSpecified;
            }
            set {
                if ((this.hasNamedTollFieldSpecified.Equals(value) != true)) {
                    this.hasNamedTollFieldSpecified = value;
                    this.RaisePropertyChanged("hasNamedTollSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasSeparator {
            get {
                return this.hasSeparatorField;
            }
            set {
                if ((this.hasSeparatorField.Equals(value) != true)) {
                    this.hasSeparatorField = value;
                    this.RaisePropertyChanged("hasSeparator");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasTollCar {
            get {
                return this.hasTollCarField;
            }
            set {
                if ((this.hasTollCarField.Equals(value) != true)) {
                    this.hasTollCarField = value;
                    this.RaisePropertyChanged("hasTollCar");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasTollTruck {
            get {
                return this.hasTollTruckField;
            }
            set {
                if ((this.hasTollTruckField.Equals(value) != true)) {
                    this.hasTollTruckField = value;
                    this.RaisePropertyChanged("hasTollTruck");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasVignetteCar {
            get {
                return this.hasVignetteCarField;
            }
            set {
                if ((this.hasVignetteCarField.Equals(value) != true)) {
                    this.hasVignetteCarField = value;
                    this.RaisePropertyChanged("hasVignetteCar");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hasVignetteTruck {
            get {
                return this.hasVignetteTruckField;
            }
            set {
                if ((this.hasVignetteTruckField.Equals(value) != true)) {
                    this.hasVignetteTruckField = value;
                    this.RaisePropertyChanged("hasVignetteTruck");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBlockedCar {
            get {
                return this.isBlockedCarField;
            }
            set {
                if ((this.isBlockedCarField.Equals(value) != true)) {
                    this.isBlockedCarField = value;
                    this.RaisePropertyChanged("isBlockedCar");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isBlockedTruck {
            get {
                return this.isBlockedTruckField;
            }
            set {
                if ((this.isBlockedTruckField.Equals(value) != true)) {
                    this.isBlockedTruckField = value;
                    this.RaisePropertyChanged("isBlockedTruck");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isFerry {
            get {
                return this.isFerryField;
            }
            set {
                if ((this.isFerryField.Equals(value) != true)) {
                    this.isFerryField = value;
                    this.RaisePropertyChanged("isFerry");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isPedestrianZone {
            get {
                return this.isPedestrianZoneField;
            }
            set {
                if ((this.isPedestrianZoneField.Equals(value) != true)) {
                    this.isPedestrianZoneField = value;
                    this.RaisePropertyChanged("isPedestrianZone");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isPiggyback {
            get {
                return this.isPiggybackField;
            }
            set {
                if ((this.isPiggybackField.Equals(value) != true)) {
                    this.isPiggybackField = value;
                    this.RaisePropertyChanged("isPiggyback");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isPiggybackSpecified {
            get {
                return this.isPiggybackFieldSpecified;
            }
            set {
                if ((this.isPiggybackFieldSpecified.Equals(value) != true)) {
                    this.isPiggybackFieldSpecified = value;
                    this.RaisePropertyChanged("isPiggybackSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lowEmissionZoneType {
            get {
                return this.lowEmissionZoneTypeField;
            }
            set {
                if ((string.Equals(this.lowEmissionZoneTypeField, value, System.StringComparison.Ordinal) != true)) {
                    this.lowEmissionZoneTypeField = value;
                    this.RaisePropertyChanged("lowEmissionZoneType");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class SpeedLimits : TransientVO {
        
        private SpeedLimit[] wrappedSpeedLimitField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public SpeedLimit[] wrappedSpeedLimit {
            get {
                return this.wrappedSpeedLimitField;
            }
            set {
                if ((object.Equals(this.wrappedSpeedLimit, value) != true)) {
                    this.wrappedSpeedLimitField = value;
                    this.RaisePropertyChanged("wrappedSpeedLimit");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class SpeedLimit : TransientVO {
        
        private string conditionField;
        
        private int limitVelocityField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string condition {
            get {
                return this.conditionField;
            }
            set {
                if ((string.Equals(this.conditionField, value, System.StringComparison.Ordinal) != true)) {
                    this.conditionField = value;
                    this.RaisePropertyChanged("condition");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int limitVelocity {
            get {
                return this.limitVelocityField;
            }
            set {
                if ((this.limitVelocityField.Equals(value) != true)) {
                    this.limitVelocityField = value;
                    this.RaisePropertyChanged("limitVelocity");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class TollCost : TransientVO {
        
        private int costField;
        
        private Currency currencyField;

        private string currencyISOCodeField;

        private string currencyNameField;

        private int iuCodeField;

        private TollType typeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int cost {
            get {
                return this.costField;
            }
            set {
                if ((this.costField.Equals(value) != true)) {
                    this.costField = value;
                    this.RaisePropertyChanged("cost");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Currency currency {
            get {
                return this.currencyField;
            }
            set {
                if ((this.currencyField.Equals(value) != true)) {
                    this.currencyField = value;
                    this.RaisePropertyChanged("currency");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string currencyISOCode {
            get {
                return this.currencyISOCodeField;
            }
            set {
                if ((string.Equals(this.currencyISOCodeField, value, System.StringComparison.Ordinal) != true)) {
                    this.currencyISOCodeField = value;
                    this.RaisePropertyChanged("currencyISOCode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string currencyName {
            get {
                return this.currencyNameField;
            }
            set {
                if ((string.Equals(this.currencyNameField, value, System.StringComparison.Ordinal) != true)) {
                    this.currencyNameField = value;
                    this.RaisePropertyChanged("currencyName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iuCode {
            get {
                return this.iuCodeField;
            }
            set {
                if ((this.iuCodeField.Equals(value) != true)) {
                    this.iuCodeField = value;
                    this.RaisePropertyChanged("iuCode");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TollType type {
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
    public class PartTollCosts : TransientVO {
        private TollCost[] wrappedCostsField;

        private int distanceField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public TollCost[] wrappedCosts {
            get {
                return this.wrappedCostsField;
            }
            set {
                if ((object.Equals(this.wrappedCosts, value) != true)) {
                    this.wrappedCostsField = value;
                    this.RaisePropertyChanged("wrappedCosts");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int distance {
            get {
                return this.distanceField;
            }
            set {
                if ((this.distanceField.Equals(value) != true)) {
                    this.distanceField = value;
                    this.RaisePropertyChanged("distance");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class TollTotals : TransientVO {
        
        private int costField;
        
        private int distanceField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int cost {
            get {
                return this.costField;
            }
            set {
                if ((this.costField.Equals(value) != true)) {
                    this.costField = value;
                    this.RaisePropertyChanged("cost");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int distance {
            get {
                return this.distanceField;
            }
            set {
                if ((this.distanceField.Equals(value) != true)) {
                    this.distanceField = value;
                    this.RaisePropertyChanged("distance");
                }
            }
        }
    }
}
