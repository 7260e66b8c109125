namespace WellaVo.Data.XRoute {
    using WellaVo.Data.XLocate;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class TourPoint : TransientVO {
        private int arrivalTimeField;
        
        private int departureTimeField;
        
        private int endOfServiceField;
        
        private bool serviceViolationField;
        
        private int startOfServiceField;
        
        private int stationIdxField;
        
        private bool timeWindowViolationField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int arrivalTime {
            get {
                return this.arrivalTimeField;
            }
            set {
                if ((this.arrivalTimeField == value)) {
                    return;
                }
                this.arrivalTimeField = value;
                this.RaisePropertyChanged("arrivalTime");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int departureTime {
            get {
                return this.departureTimeField;
            }
            set {
                if ((this.departureTimeField == value)) {
                    return;
                }
                this.departureTimeField = value;
                this.RaisePropertyChanged("departureTime");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int endOfService {
            get {
                return this.endOfServiceField;
            }
            set {
                if ((this.endOfServiceField == value)) {
                    return;
                }
                this.endOfServiceField = value;
                this.RaisePropertyChanged("endOfService");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool serviceViolation {
            get {
                return this.serviceViolationField;
            }
            set {
                if ((this.serviceViolationField == value)) {
                    return;
                }
                this.serviceViolationField = value;
                this.RaisePropertyChanged("serviceViolation");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int startOfService {
            get {
                return this.startOfServiceField;
            }
            set {
                if ((this.startOfServiceField == value)) {
                    return;
                }
                this.startOfServiceField = value;
                this.RaisePropertyChanged("startOfService");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int stationIdx {
            get {
                return this.stationIdxField;
            }
            set {
                if ((this.stationIdxField == value)) {
                    return;
                }
                this.stationIdxField = value;
                this.RaisePropertyChanged("stationIdx");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool timeWindowViolation {
            get {
                return this.timeWindowViolationField;
            }
            set {
                if ((this.timeWindowViolationField == value)) {
                    return;
                }
                this.timeWindowViolationField = value;
                this.RaisePropertyChanged("timeWindowViolation");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class TimeEvent : TransientVO {
        private int periodField;
        
        private int segmentIdxField;
        
        private int startTimeField;
        
        private int tourPointIdxField;
        
        private TimeEventType typeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int period {
            get {
                return this.periodField;
            }
            set {
                if ((this.periodField == value)) {
                    return;
                }
                this.periodField = value;
                this.RaisePropertyChanged("period");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int segmentIdx {
            get {
                return this.segmentIdxField;
            }
            set {
                if ((this.segmentIdxField == value)) {
                    return;
                }
                this.segmentIdxField = value;
                this.RaisePropertyChanged("segmentIdx");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int startTime {
            get {
                return this.startTimeField;
            }
            set {
                if ((this.startTimeField == value)) {
                    return;
                }
                this.startTimeField = value;
                this.RaisePropertyChanged("startTime");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int tourPointIdx {
            get {
                return this.tourPointIdxField;
            }
            set {
                if ((this.tourPointIdxField == value)) {
                    return;
                }
                this.tourPointIdxField = value;
                this.RaisePropertyChanged("tourPointIdx");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TimeEventType type {
            get {
                return this.typeField;
            }
            set {
                if ((this.typeField == value)) {
                    return;
                }
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExtWayPoint))]
    public partial class WayPoint : TransientVO {
        private CENEmissionScenarios cenEmissionsField;
        
        private Emissions emissionsField;
        
        private Point locationCoordField;
        
        private Point matchCoordField;
        
        private int accDistField;
        
        private int accTimeField;
        
        private string countryCodeField;
        
        private int iuCodeField;
        
        private int manoeuvreIdxField;
        
        private int nodeIdxField;
        
        private int polyIdxField;
        
        private int segmentIdxField;
        
        private int utcOffsetField;
        
        private bool utcOffsetFieldSpecified;
        
        private WayPointType wayPointTypeField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public CENEmissionScenarios cenEmissions {
            get {
                return this.cenEmissionsField;
            }
            set {
                if ((object.Equals(this.cenEmissionsField, value) == true)) {
                    return;
                }
                this.cenEmissionsField = value;
                this.RaisePropertyChanged("cenEmissions");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public Emissions emissions {
            get {
                return this.emissionsField;
            }
            set {
                if ((object.Equals(this.emissionsField, value) == true)) {
                    return;
                }
                this.emissionsField = value;
                this.RaisePropertyChanged("emissions");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public Point locationCoord {
            get {
                return this.locationCoordField;
            }
            set {
                if ((object.Equals(this.locationCoordField, value) == true)) {
                    return;
                }
                this.locationCoordField = value;
                this.RaisePropertyChanged("locationCoord");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public Point matchCoord {
            get {
                return this.matchCoordField;
            }
            set {
                if ((object.Equals(this.matchCoordField, value) == true)) {
                    return;
                }
                this.matchCoordField = value;
                this.RaisePropertyChanged("matchCoord");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int accDist {
            get {
                return this.accDistField;
            }
            set {
                if ((this.accDistField == value)) {
                    return;
                }
                this.accDistField = value;
                this.RaisePropertyChanged("accDist");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int accTime {
            get {
                return this.accTimeField;
            }
            set {
                if ((this.accTimeField == value)) {
                    return;
                }
                this.accTimeField = value;
                this.RaisePropertyChanged("accTime");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string countryCode {
            get {
                return this.countryCodeField;
            }
            set {
                if ((string.Equals(this.countryCodeField, value, System.StringComparison.Ordinal) == true)) {
                    return;
                }
                this.countryCodeField = value;
                this.RaisePropertyChanged("countryCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iuCode {
            get {
                return this.iuCodeField;
            }
            set {
                if ((this.iuCodeField == value)) {
                    return;
                }
                this.iuCodeField = value;
                this.RaisePropertyChanged("iuCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int manoeuvreIdx {
            get {
                return this.manoeuvreIdxField;
            }
            set {
                if ((this.manoeuvreIdxField == value)) {
                    return;
                }
                this.manoeuvreIdxField = value;
                this.RaisePropertyChanged("manoeuvreIdx");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int nodeIdx {
            get {
                return this.nodeIdxField;
            }
            set {
                if ((this.nodeIdxField == value)) {
                    return;
                }
                this.nodeIdxField = value;
                this.RaisePropertyChanged("nodeIdx");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int polyIdx {
            get {
                return this.polyIdxField;
            }
            set {
                if ((this.polyIdxField == value)) {
                    return;
                }
                this.polyIdxField = value;
                this.RaisePropertyChanged("polyIdx");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int segmentIdx {
            get {
                return this.segmentIdxField;
            }
            set {
                if ((this.segmentIdxField == value)) {
                    return;
                }
                this.segmentIdxField = value;
                this.RaisePropertyChanged("segmentIdx");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int utcOffset {
            get {
                return this.utcOffsetField;
            }
            set {
                if ((this.utcOffsetField == value)) {
                    return;
                }
                this.utcOffsetField = value;
                this.RaisePropertyChanged("utcOffset");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool utcOffsetSpecified {
            get {
                return this.utcOffsetFieldSpecified;
            }
            set {
                if ((this.utcOffsetFieldSpecified == value)) {
                    return;
                }
                this.utcOffsetFieldSpecified = value;
                this.RaisePropertyChanged("utcOffsetSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public WayPointType wayPointType {
            get {
                return this.wayPointTypeField;
            }
            set {
                if ((this.wayPointTypeField == value)) {
                    return;
                }
                this.wayPointTypeField = value;
                this.RaisePropertyChanged("wayPointType");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class CENEmissionScenarios : TransientVO {
        private CENEmissions actualFuelConsumptionField;
        
        private CENEmissions basedOnHBEFAField;
        
        private CENEmissions fleetSpecificField;
        
        private CENEmissions routeSpecificField;
        
        private CENEmissions vehicleSpecificField;
        
        private CENEmissionConversionFactors[] wrappedVehicleSpecificConversionFactorsField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public CENEmissions actualFuelConsumption {
            get {
                return this.actualFuelConsumptionField;
            }
            set {
                if ((object.Equals(this.actualFuelConsumptionField, value) == true)) {
                    return;
                }
                this.actualFuelConsumptionField = value;
                this.RaisePropertyChanged("actualFuelConsumption");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public CENEmissions basedOnHBEFA {
            get {
                return this.basedOnHBEFAField;
            }
            set {
                if ((object.Equals(this.basedOnHBEFAField, value) == true)) {
                    return;
                }
                this.basedOnHBEFAField = value;
                this.RaisePropertyChanged("basedOnHBEFA");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public CENEmissions fleetSpecific {
            get {
                return this.fleetSpecificField;
            }
            set {
                if ((object.Equals(this.fleetSpecificField, value) == true)) {
                    return;
                }
                this.fleetSpecificField = value;
                this.RaisePropertyChanged("fleetSpecific");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public CENEmissions routeSpecific {
            get {
                return this.routeSpecificField;
            }
            set {
                if ((object.Equals(this.routeSpecificField, value) == true)) {
                    return;
                }
                this.routeSpecificField = value;
                this.RaisePropertyChanged("routeSpecific");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public CENEmissions vehicleSpecific {
            get {
                return this.vehicleSpecificField;
            }
            set {
                if ((object.Equals(this.vehicleSpecificField, value) == true)) {
                    return;
                }
                this.vehicleSpecificField = value;
                this.RaisePropertyChanged("vehicleSpecific");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=5)]
        public CENEmissionConversionFactors[] wrappedVehicleSpecificConversionFactors {
            get {
                return this.wrappedVehicleSpecificConversionFactorsField;
            }
            set {
                if ((object.Equals(this.wrappedVehicleSpecificConversionFactorsField, value) == true)) {
                    return;
                }
                this.wrappedVehicleSpecificConversionFactorsField = value;
                this.RaisePropertyChanged("wrappedVehicleSpecificConversionFactors");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CENEmissions2011))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UKDefra2014))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AustraliaNGA2011))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AustraliaNGA2015))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CENEmissions2012))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CO2DecreeFrance2011))]
    public abstract partial class CENEmissions : TransientVO {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class AustraliaNGA2015 : CENEmissions {
        private double ch4Tank2WheelField;
        
        private double co2Tank2WheelField;
        
        private double co2eTank2WheelField;
        
        private double co2eWell2TankField;
        
        private bool co2eWell2TankFieldSpecified;
        
        private double energyUseTank2WheelField;
        
        private double fuelConsumptionField;
        
        private double n2oTank2WheelField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ch4Tank2Wheel {
            get {
                return this.ch4Tank2WheelField;
            }
            set {
                if ((this.ch4Tank2WheelField == value)) {
                    return;
                }
                this.ch4Tank2WheelField = value;
                this.RaisePropertyChanged("ch4Tank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2Tank2Wheel {
            get {
                return this.co2Tank2WheelField;
            }
            set {
                if ((this.co2Tank2WheelField == value)) {
                    return;
                }
                this.co2Tank2WheelField = value;
                this.RaisePropertyChanged("co2Tank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eTank2Wheel {
            get {
                return this.co2eTank2WheelField;
            }
            set {
                if ((this.co2eTank2WheelField == value)) {
                    return;
                }
                this.co2eTank2WheelField = value;
                this.RaisePropertyChanged("co2eTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eWell2Tank {
            get {
                return this.co2eWell2TankField;
            }
            set {
                if ((this.co2eWell2TankField == value)) {
                    return;
                }
                this.co2eWell2TankField = value;
                this.RaisePropertyChanged("co2eWell2Tank");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool co2eWell2TankSpecified {
            get {
                return this.co2eWell2TankFieldSpecified;
            }
            set {
                if ((this.co2eWell2TankFieldSpecified == value)) {
                    return;
                }
                this.co2eWell2TankFieldSpecified = value;
                this.RaisePropertyChanged("co2eWell2TankSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double energyUseTank2Wheel {
            get {
                return this.energyUseTank2WheelField;
            }
            set {
                if ((this.energyUseTank2WheelField == value)) {
                    return;
                }
                this.energyUseTank2WheelField = value;
                this.RaisePropertyChanged("energyUseTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double fuelConsumption {
            get {
                return this.fuelConsumptionField;
            }
            set {
                if ((this.fuelConsumptionField == value)) {
                    return;
                }
                this.fuelConsumptionField = value;
                this.RaisePropertyChanged("fuelConsumption");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double n2oTank2Wheel {
            get {
                return this.n2oTank2WheelField;
            }
            set {
                if ((this.n2oTank2WheelField == value)) {
                    return;
                }
                this.n2oTank2WheelField = value;
                this.RaisePropertyChanged("n2oTank2Wheel");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class CENEmissions2012 : CENEmissions {
        private double co2eTank2WheelField;
        
        private double co2eWell2TankField;
        
        private double co2eWell2WheelField;
        
        private double energyUseTank2WheelField;
        
        private double energyUseWell2TankField;
        
        private double energyUseWell2WheelField;
        
        private double fuelConsumptionField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eTank2Wheel {
            get {
                return this.co2eTank2WheelField;
            }
            set {
                if ((this.co2eTank2WheelField == value)) {
                    return;
                }
                this.co2eTank2WheelField = value;
                this.RaisePropertyChanged("co2eTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eWell2Tank {
            get {
                return this.co2eWell2TankField;
            }
            set {
                if ((this.co2eWell2TankField == value)) {
                    return;
                }
                this.co2eWell2TankField = value;
                this.RaisePropertyChanged("co2eWell2Tank");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eWell2Wheel {
            get {
                return this.co2eWell2WheelField;
            }
            set {
                if ((this.co2eWell2WheelField == value)) {
                    return;
                }
                this.co2eWell2WheelField = value;
                this.RaisePropertyChanged("co2eWell2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double energyUseTank2Wheel {
            get {
                return this.energyUseTank2WheelField;
            }
            set {
                if ((this.energyUseTank2WheelField == value)) {
                    return;
                }
                this.energyUseTank2WheelField = value;
                this.RaisePropertyChanged("energyUseTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double energyUseWell2Tank {
            get {
                return this.energyUseWell2TankField;
            }
            set {
                if ((this.energyUseWell2TankField == value)) {
                    return;
                }
                this.energyUseWell2TankField = value;
                this.RaisePropertyChanged("energyUseWell2Tank");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double energyUseWell2Wheel {
            get {
                return this.energyUseWell2WheelField;
            }
            set {
                if ((this.energyUseWell2WheelField == value)) {
                    return;
                }
                this.energyUseWell2WheelField = value;
                this.RaisePropertyChanged("energyUseWell2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double fuelConsumption {
            get {
                return this.fuelConsumptionField;
            }
            set {
                if ((this.fuelConsumptionField == value)) {
                    return;
                }
                this.fuelConsumptionField = value;
                this.RaisePropertyChanged("fuelConsumption");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class UKDefra2014 : CENEmissions {
        private double ch4Tank2WheelField;
        
        private double co2Tank2WheelField;
        
        private double co2eTank2WheelField;
        
        private double co2eWell2WheelField;
        
        private bool co2eWell2WheelFieldSpecified;
        
        private double energyUseTank2WheelField;
        
        private double n2oTank2WheelField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ch4Tank2Wheel {
            get {
                return this.ch4Tank2WheelField;
            }
            set {
                if ((this.ch4Tank2WheelField == value)) {
                    return;
                }
                this.ch4Tank2WheelField = value;
                this.RaisePropertyChanged("ch4Tank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2Tank2Wheel {
            get {
                return this.co2Tank2WheelField;
            }
            set {
                if ((this.co2Tank2WheelField == value)) {
                    return;
                }
                this.co2Tank2WheelField = value;
                this.RaisePropertyChanged("co2Tank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eTank2Wheel {
            get {
                return this.co2eTank2WheelField;
            }
            set {
                if ((this.co2eTank2WheelField == value)) {
                    return;
                }
                this.co2eTank2WheelField = value;
                this.RaisePropertyChanged("co2eTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eWell2Wheel {
            get {
                return this.co2eWell2WheelField;
            }
            set {
                if ((this.co2eWell2WheelField == value)) {
                    return;
                }
                this.co2eWell2WheelField = value;
                this.RaisePropertyChanged("co2eWell2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool co2eWell2WheelSpecified {
            get {
                return this.co2eWell2WheelFieldSpecified;
            }
            set {
                if ((this.co2eWell2WheelFieldSpecified == value)) {
                    return;
                }
                this.co2eWell2WheelFieldSpecified = value;
                this.RaisePropertyChanged("co2eWell2WheelSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double energyUseTank2Wheel {
            get {
                return this.energyUseTank2WheelField;
            }
            set {
                if ((this.energyUseTank2WheelField == value)) {
                    return;
                }
                this.energyUseTank2WheelField = value;
                this.RaisePropertyChanged("energyUseTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double n2oTank2Wheel {
            get {
                return this.n2oTank2WheelField;
            }
            set {
                if ((this.n2oTank2WheelField == value)) {
                    return;
                }
                this.n2oTank2WheelField = value;
                this.RaisePropertyChanged("n2oTank2Wheel");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class AustraliaNGA2011 : CENEmissions {
        private double ch4Tank2WheelField;
        
        private double co2Tank2WheelField;
        
        private double co2eTank2WheelField;
        
        private double co2eWell2TankField;
        
        private bool co2eWell2TankFieldSpecified;
        
        private double energyUseTank2WheelField;
        
        private double fuelConsumptionField;
        
        private double n2oTank2WheelField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double ch4Tank2Wheel {
            get {
                return this.ch4Tank2WheelField;
            }
            set {
                if ((this.ch4Tank2WheelField == value)) {
                    return;
                }
                this.ch4Tank2WheelField = value;
                this.RaisePropertyChanged("ch4Tank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2Tank2Wheel {
            get {
                return this.co2Tank2WheelField;
            }
            set {
                if ((this.co2Tank2WheelField == value)) {
                    return;
                }
                this.co2Tank2WheelField = value;
                this.RaisePropertyChanged("co2Tank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eTank2Wheel {
            get {
                return this.co2eTank2WheelField;
            }
            set {
                if ((this.co2eTank2WheelField == value)) {
                    return;
                }
                this.co2eTank2WheelField = value;
                this.RaisePropertyChanged("co2eTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2eWell2Tank {
            get {
                return this.co2eWell2TankField;
            }
            set {
                if ((this.co2eWell2TankField == value)) {
                    return;
                }
                this.co2eWell2TankField = value;
                this.RaisePropertyChanged("co2eWell2Tank");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool co2eWell2TankSpecified {
            get {
                return this.co2eWell2TankFieldSpecified;
            }
            set {
                if ((this.co2eWell2TankFieldSpecified == value)) {
                    return;
                }
                this.co2eWell2TankFieldSpecified = value;
                this.RaisePropertyChanged("co2eWell2TankSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double energyUseTank2Wheel {
            get {
                return this.energyUseTank2WheelField;
            }
            set {
                if ((this.energyUseTank2WheelField == value)) {
                    return;
                }
                this.energyUseTank2WheelField = value;
                this.RaisePropertyChanged("energyUseTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double fuelConsumption {
            get {
                return this.fuelConsumptionField;
            }
            set {
                if ((this.fuelConsumptionField == value)) {
                    return;
                }
                this.fuelConsumptionField = value;
                this.RaisePropertyChanged("fuelConsumption");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double n2oTank2Wheel {
            get {
                return this.n2oTank2WheelField;
            }
            set {
                if ((this.n2oTank2WheelField == value)) {
                    return;
                }
                this.n2oTank2WheelField = value;
                this.RaisePropertyChanged("n2oTank2Wheel");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class CO2DecreeFrance2011 : CENEmissions {
        private double co2Well2TankField;
        
        private double co2Well2WheelField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2Well2Tank {
            get {
                return this.co2Well2TankField;
            }
            set {
                if ((this.co2Well2TankField == value)) {
                    return;
                }
                this.co2Well2TankField = value;
                this.RaisePropertyChanged("co2Well2Tank");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2Well2Wheel {
            get {
                return this.co2Well2WheelField;
            }
            set {
                if ((this.co2Well2WheelField == value)) {
                    return;
                }
                this.co2Well2WheelField = value;
                this.RaisePropertyChanged("co2Well2Wheel");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class CENEmissions2011 : CENEmissions {
        private double co2Tank2WheelField;
        
        private double co2Well2WheelField;
        
        private double energyUseTank2WheelField;
        
        private double energyUseWell2WheelField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2Tank2Wheel {
            get {
                return this.co2Tank2WheelField;
            }
            set {
                if ((this.co2Tank2WheelField == value)) {
                    return;
                }
                this.co2Tank2WheelField = value;
                this.RaisePropertyChanged("co2Tank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double co2Well2Wheel {
            get {
                return this.co2Well2WheelField;
            }
            set {
                if ((this.co2Well2WheelField == value)) {
                    return;
                }
                this.co2Well2WheelField = value;
                this.RaisePropertyChanged("co2Well2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double energyUseTank2Wheel {
            get {
                return this.energyUseTank2WheelField;
            }
            set {
                if ((this.energyUseTank2WheelField == value)) {
                    return;
                }
                this.energyUseTank2WheelField = value;
                this.RaisePropertyChanged("energyUseTank2Wheel");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double energyUseWell2Wheel {
            get {
                return this.energyUseWell2WheelField;
            }
            set {
                if ((this.energyUseWell2WheelField == value)) {
                    return;
                }
                this.energyUseWell2WheelField = value;
                this.RaisePropertyChanged("energyUseWell2Wheel");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public partial class CENEmissionConversionFactors : TransientVO {
        private CENEmissions conversionFactorsField;
        
        private int biofuelPercentField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public CENEmissions conversionFactors {
            get {
                return this.conversionFactorsField;
            }
            set {
                if ((object.Equals(this.conversionFactorsField, value) == true)) {
                    return;
                }
                this.conversionFactorsField = value;
                this.RaisePropertyChanged("conversionFactors");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int biofuelPercent {
            get {
                return this.biofuelPercentField;
            }
            set {
                if ((this.biofuelPercentField == value)) {
                    return;
                }
                this.biofuelPercentField = value;
                this.RaisePropertyChanged("biofuelPercent");
            }
        }
    }
}
