namespace WellaVo.Data.XRoute {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IsochroneSegment : TransientVO {
        private UniqueGeoID[] wrappedSegmentIDField;
        private bool directionField;
        private int distOnSgmField;
        private int kumulDistField;
        private int kumulTimeField;
        private int timeOnSgmField;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public UniqueGeoID[] wrappedSegmentID {
            get { return this.wrappedSegmentIDField; }
            set {
                if (object.Equals(this.wrappedSegmentID, value)) {
                    return;
                }
                this.wrappedSegmentIDField = value;
                this.RaisePropertyChanged("wrappedSegmentID");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool direction {
            get { return this.directionField; }
            set {
                if ((this.directionField.Equals(value) != true)) {
                    this.directionField = value;
                    this.RaisePropertyChanged("direction");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int distOnSgm {
            get { return this.distOnSgmField; }
            set {
                if ((this.distOnSgmField.Equals(value) != true)) {
                    this.distOnSgmField = value;
                    this.RaisePropertyChanged("distOnSgm");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int kumulDist {
            get { return this.kumulDistField; }
            set {
                if ((this.kumulDistField.Equals(value) != true)) {
                    this.kumulDistField = value;
                    this.RaisePropertyChanged("kumulDist");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int kumulTime {
            get { return this.kumulTimeField; }
            set {
                if ((this.kumulTimeField.Equals(value) != true)) {
                    this.kumulTimeField = value;
                    this.RaisePropertyChanged("kumulTime");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int timeOnSgm {
            get { return this.timeOnSgmField; }
            set {
                if ((this.timeOnSgmField.Equals(value) != true)) {
                    this.timeOnSgmField = value;
                    this.RaisePropertyChanged("timeOnSgm");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IsochroneOptions : TransientVO {
        
        private ExpansionDescription expansionDescField;
        
        private IsochroneDetail isoDetailField;
        
        private PolygonCalculationMode polygonCalculationModeField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public ExpansionDescription expansionDesc {
            get {
                return this.expansionDescField;
            }
            set {
                if ((object.Equals(this.expansionDescField, value) != true)) {
                    this.expansionDescField = value;
                    this.RaisePropertyChanged("expansionDesc");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public IsochroneDetail isoDetail {
            get {
                return this.isoDetailField;
            }
            set {
                if ((this.isoDetailField.Equals(value) != true)) {
                    this.isoDetailField = value;
                    this.RaisePropertyChanged("isoDetail");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PolygonCalculationMode polygonCalculationMode {
            get {
                return this.polygonCalculationModeField;
            }
            set {
                if ((this.polygonCalculationModeField.Equals(value) != true)) {
                    this.polygonCalculationModeField = value;
                    this.RaisePropertyChanged("polygonCalculationMode");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TollScenario : TransientVO {
        
        private int iuCodeField;
        
        private int scenarioIdField;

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
        public int scenarioId {
            get {
                return this.scenarioIdField;
            }
            set {
                if ((this.scenarioIdField.Equals(value) != true)) {
                    this.scenarioIdField = value;
                    this.RaisePropertyChanged("scenarioId");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CountryInfoVehicleOptions))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CountryInfoOptions : TransientVO {
        
        private int[] wrappedReductionIDsField;
        
        private TollScenario[] wrappedTollScenariosField;

        private bool allEuroField;

        private bool calculatePartTollCostsField;
        
        private bool costsPercentageToPassOnField;

        private bool costsPercentageToPassOnFieldSpecified;
        
        private bool currencyDescriptionField;

        private bool currencyDescriptionFieldSpecified;
        
        private bool detailedTollCostsField;
        
        private bool namedTollField;

        private bool namedTollFieldSpecified;
        
        private System.DateTime tollDateField;

        private bool tollDateFieldSpecified;

        private bool tollTotalsField;

        private bool tollTotalsFieldSpecified;

        private bool waypointIndexInTollCostInfoField;

        private bool waypointIndexInTollCostInfoFieldSpecified;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Int", Namespace="http://wrappertypes.service.jabba.ptvag.com", IsNullable=false)]
        public int[] wrappedReductionIDs {
            get {
                return this.wrappedReductionIDsField;
            }
            set {
                if ((object.Equals(this.wrappedReductionIDs, value) != true)) {
                    this.wrappedReductionIDsField = value;
                    this.RaisePropertyChanged("wrappedReductionIDs");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1, IsNullable=true)]
        public TollScenario[] wrappedTollScenarios {
            get {
                return this.wrappedTollScenariosField;
            }
            set {
                if ((object.Equals(this.wrappedTollScenarios, value) != true)) {
                    this.wrappedTollScenariosField = value;
                    this.RaisePropertyChanged("wrappedTollScenarios");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool allEuro {
            get {
                return this.allEuroField;
            }
            set {
                if ((this.allEuroField.Equals(value) != true)) {
                    this.allEuroField = value;
                    this.RaisePropertyChanged("allEuro");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool calculatePartTollCosts {
            get {
                return this.calculatePartTollCostsField;
            }
            set {
                if ((this.calculatePartTollCostsField.Equals(value) != true)) {
                    this.calculatePartTollCostsField = value;
                    this.RaisePropertyChanged("calculatePartTollCosts");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool costsPercentageToPassOn {
            get {
                return this.costsPercentageToPassOnField;
            }
            set {
                if ((this.costsPercentageToPassOnField.Equals(value) != true)) {
                    this.costsPercentageToPassOnField = value;
                    this.RaisePropertyChanged("costsPercentageToPassOn");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool costsPercentageToPassOnSpecified {
            get {
                return this.costsPercentageToPassOnFieldSpecified;
            }
            set {
                if ((this.costsPercentageToPassOnFieldSpecified.Equals(value) != true)) {
                    this.costsPercentageToPassOnFieldSpecified = value;
                    this.RaisePropertyChanged("costsPercentageToPassOnSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool currencyDescription {
            get {
                return this.currencyDescriptionField;
            }
            set {
                if ((this.currencyDescriptionField.Equals(value) != true)) {
                    this.currencyDescriptionField = value;
                    this.RaisePropertyChanged("currencyDescription");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool currencyDescriptionSpecified {
            get {
                return this.currencyDescriptionFieldSpecified;
            }
            set {
                if ((this.currencyDescriptionFieldSpecified.Equals(value) != true)) {
                    this.currencyDescriptionFieldSpecified = value;
                    this.RaisePropertyChanged("currencyDescriptionSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool detailedTollCosts {
            get {
                return this.detailedTollCostsField;
            }
            set {
                if ((this.detailedTollCostsField.Equals(value) != true)) {
                    this.detailedTollCostsField = value;
                    this.RaisePropertyChanged("detailedTollCosts");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool namedToll {
            get {
                return this.namedTollField;
            }
            set {
                if ((this.namedTollField.Equals(value) != true)) {
                    this.namedTollField = value;
                    this.RaisePropertyChanged("namedToll");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool namedTollSpecified {
            get {
                return this.namedTollFieldSpecified;
            }
            set {
                if ((this.namedTollFieldSpecified.Equals(value) != true)) {
                    this.namedTollFieldSpecified = value;
                    this.RaisePropertyChanged("namedTollSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime tollDate {
            get {
                return this.tollDateField;
            }
            set {
                if ((this.tollDateField.Equals(value) != true)) {
                    this.tollDateField = value;
                    this.RaisePropertyChanged("tollDate");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tollDateSpecified {
            get {
                return this.tollDateFieldSpecified;
            }
            set {
                if ((this.tollDateFieldSpecified.Equals(value) != true)) {
                    this.tollDateFieldSpecified = value;
                    this.RaisePropertyChanged("tollDateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool tollTotals {
            get {
                return this.tollTotalsField;
            }
            set {
                if ((this.tollTotalsField.Equals(value) != true)) {
                    this.tollTotalsField = value;
                    this.RaisePropertyChanged("tollTotals");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tollTotalsSpecified {
            get {
                return this.tollTotalsFieldSpecified;
            }
            set {
                if ((this.tollTotalsFieldSpecified.Equals(value) != true)) {
                    this.tollTotalsFieldSpecified = value;
                    this.RaisePropertyChanged("tollTotalsSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool waypointIndexInTollCostInfo {
            get {
                return this.waypointIndexInTollCostInfoField;
            }
            set {
                if ((this.waypointIndexInTollCostInfoField.Equals(value) != true)) {
                    this.waypointIndexInTollCostInfoField = value;
                    this.RaisePropertyChanged("waypointIndexInTollCostInfo");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waypointIndexInTollCostInfoSpecified {
            get {
                return this.waypointIndexInTollCostInfoFieldSpecified;
            }
            set {
                if ((this.waypointIndexInTollCostInfoFieldSpecified.Equals(value) != true)) {
                    this.waypointIndexInTollCostInfoFieldSpecified = value;
                    this.RaisePropertyChanged("waypointIndexInTollCostInfoSpecified");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CountryInfoVehicleOptions : CountryInfoOptions {
        
        private VehicleOption[] wrappedOptionsField;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public VehicleOption[] wrappedOptions {
            get {
                return this.wrappedOptionsField;
            }
            set {
                if ((object.Equals(this.wrappedOptions, value) != true)) {
                    this.wrappedOptionsField = value;
                    this.RaisePropertyChanged("wrappedOptions");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VehicleOption : TransientVO {
        
        private VehicleParameter parameterField;
        
        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public VehicleParameter parameter {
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
                if ((string.Equals(this.valueField, value) != true)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TourPointResult : TransientVO {
        private RecreationPeriods recreationPeriodsAtTourPointField;

        private RecreationPeriods recreationPeriodsOnRoadField;

        private System.DateTime arrivalTimeField;

        private bool arrivalTimeFieldSpecified;

        private System.DateTime departureTimeField;

        private bool departureTimeFieldSpecified;

        private System.DateTime endServiceTimeField;

        private bool endServiceTimeFieldSpecified;

        private int genuineWaitingPeriodField;

        private System.DateTime startServiceTimeField;

        private bool startServiceTimeFieldSpecified;

        private int stationIndexField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public RecreationPeriods recreationPeriodsAtTourPoint {
            get {
                return this.recreationPeriodsAtTourPointField;
            }
            set {
                if ((object.Equals(this.recreationPeriodsAtTourPointField, value) != true)) {
                    this.recreationPeriodsAtTourPointField = value;
                    this.RaisePropertyChanged("recreationPeriodsAtTourPoint");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public RecreationPeriods recreationPeriodsOnRoad {
            get {
                return this.recreationPeriodsOnRoadField;
            }
            set {
                if ((object.Equals(this.recreationPeriodsOnRoadField, value) != true)) {
                    this.recreationPeriodsOnRoadField = value;
                    this.RaisePropertyChanged("recreationPeriodsOnRoad");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime arrivalTime {
            get {
                return this.arrivalTimeField;
            }
            set {
                if ((this.arrivalTimeField.Equals(value) != true)) {
                    this.arrivalTimeField = value;
                    this.RaisePropertyChanged("arrivalTime");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool arrivalTimeSpecified {
            get {
                return this.arrivalTimeFieldSpecified;
            }
            set {
                if ((this.arrivalTimeFieldSpecified.Equals(value) != true)) {
                    this.arrivalTimeFieldSpecified = value;
                    this.RaisePropertyChanged("arrivalTimeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime departureTime {
            get {
                return this.departureTimeField;
            }
            set {
                if ((this.departureTimeField.Equals(value) != true)) {
                    this.departureTimeField = value;
                    this.RaisePropertyChanged("departureTime");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool departureTimeSpecified {
            get {
                return this.departureTimeFieldSpecified;
            }
            set {
                if ((this.departureTimeFieldSpecified.Equals(value) != true)) {
                    this.departureTimeFieldSpecified = value;
                    this.RaisePropertyChanged("departureTimeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime endServiceTime {
            get {
                return this.endServiceTimeField;
            }
            set {
                if ((this.endServiceTimeField.Equals(value) != true)) {
                    this.endServiceTimeField = value;
                    this.RaisePropertyChanged("endServiceTime");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool endServiceTimeSpecified {
            get {
                return this.endServiceTimeFieldSpecified;
            }
            set {
                if ((this.endServiceTimeFieldSpecified.Equals(value) != true)) {
                    this.endServiceTimeFieldSpecified = value;
                    this.RaisePropertyChanged("endServiceTimeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int genuineWaitingPeriod {
            get {
                return this.genuineWaitingPeriodField;
            }
            set {
                if ((this.genuineWaitingPeriodField.Equals(value) != true)) {
                    this.genuineWaitingPeriodField = value;
                    this.RaisePropertyChanged("genuineWaitingPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime startServiceTime {
            get {
                return this.startServiceTimeField;
            }
            set {
                if ((this.startServiceTimeField.Equals(value) != true)) {
                    this.startServiceTimeField = value;
                    this.RaisePropertyChanged("startServiceTime");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool startServiceTimeSpecified {
            get {
                return this.startServiceTimeFieldSpecified;
            }
            set {
                if ((this.startServiceTimeFieldSpecified.Equals(value) != true)) {
                    this.startServiceTimeFieldSpecified = value;
                    this.RaisePropertyChanged("startServiceTimeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int stationIndex {
            get {
                return this.stationIndexField;
            }
            set {
                if ((this.stationIndexField.Equals(value) != true)) {
                    this.stationIndexField = value;
                    this.RaisePropertyChanged("stationIndex");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RecreationPeriods : TransientVO {
        
        private int breakPeriodField;
        
        private int dailyRestPeriodField;
        
        private int weeklyRestPeriodField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int breakPeriod {
            get {
                return this.breakPeriodField;
            }
            set {
                if ((this.breakPeriodField.Equals(value) != true)) {
                    this.breakPeriodField = value;
                    this.RaisePropertyChanged("breakPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int dailyRestPeriod {
            get {
                return this.dailyRestPeriodField;
            }
            set {
                if ((this.dailyRestPeriodField.Equals(value) != true)) {
                    this.dailyRestPeriodField = value;
                    this.RaisePropertyChanged("dailyRestPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int weeklyRestPeriod {
            get {
                return this.weeklyRestPeriodField;
            }
            set {
                if ((this.weeklyRestPeriodField.Equals(value) != true)) {
                    this.weeklyRestPeriodField = value;
                    this.RaisePropertyChanged("weeklyRestPeriod");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TourEvent : TransientVO {
        
        private string[] wrappedDescriptionsField;
        
        private string[] wrappedViolationsField;
        
        private int periodField;
        
        private int segmentIndexField;
        
        private System.DateTime startTimeField;

        private bool startTimeFieldSpecified;
        
        private int tourPointIndexField;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("String", Namespace="http://wrappertypes.service.jabba.ptvag.com")]
        public string[] wrappedDescriptions {
            get {
                return this.wrappedDescriptionsField;
            }
            set {
                if ((object.Equals(this.wrappedDescriptions, value) != true)) {
                    this.wrappedDescriptionsField = value;
                    this.RaisePropertyChanged("wrappedDescriptions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("String", Namespace="http://wrappertypes.service.jabba.ptvag.com")]
        public string[] wrappedViolations {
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
        public int period {
            get {
                return this.periodField;
            }
            set {
                if ((this.periodField.Equals(value) != true)) {
                    this.periodField = value;
                    this.RaisePropertyChanged("period");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int segmentIndex {
            get {
                return this.segmentIndexField;
            }
            set {
                if ((this.segmentIndexField.Equals(value) != true)) {
                    this.segmentIndexField = value;
                    this.RaisePropertyChanged("segmentIndex");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime startTime {
            get {
                return this.startTimeField;
            }
            set {
                if ((this.startTimeField.Equals(value) != true)) {
                    this.startTimeField = value;
                    this.RaisePropertyChanged("startTime");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool startTimeSpecified {
            get {
                return this.startTimeFieldSpecified;
            }
            set {
                if ((this.startTimeFieldSpecified.Equals(value) != true)) {
                    this.startTimeFieldSpecified = value;
                    this.RaisePropertyChanged("startTimeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int tourPointIndex {
            get {
                return this.tourPointIndexField;
            }
            set {
                if ((this.tourPointIndexField.Equals(value) != true)) {
                    this.tourPointIndexField = value;
                    this.RaisePropertyChanged("tourPointIndex");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TourSummary : TransientVO {
        private int drivingPeriodField;

        private int earlinessField;

        private int idlePeriodField;
        
        private System.DateTime latestTourStartField;

        private bool latestTourStartFieldSpecified;
        
        private int remainingBreakPeriodField;

        private bool remainingBreakPeriodFieldSpecified;
        
        private int remainingDrivingTimeBeforeNextBreakField;

        private bool remainingDrivingTimeBeforeNextBreakFieldSpecified;
        
        private int remainingShiftPeriodField;

        private bool remainingShiftPeriodFieldSpecified;
        
        private int remainingWorkingHoursDuringShiftField;

        private bool remainingWorkingHoursDuringShiftFieldSpecified;
        
        private int servicePeriodField;

        private int totalPeriodField;

        private int waitingPeriodField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int drivingPeriod {
            get {
                return this.drivingPeriodField;
            }
            set {
                if ((this.drivingPeriodField.Equals(value) != true)) {
                    this.drivingPeriodField = value;
                    this.RaisePropertyChanged("drivingPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int earliness {
            get {
                return this.earlinessField;
            }
            set {
                if ((this.earlinessField.Equals(value) != true)) {
                    this.earlinessField = value;
                    this.RaisePropertyChanged("earliness");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int idlePeriod {
            get {
                return this.idlePeriodField;
            }
            set {
                if ((this.idlePeriodField.Equals(value) != true)) {
                    this.idlePeriodField = value;
                    this.RaisePropertyChanged("idlePeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime latestTourStart {
            get {
                return this.latestTourStartField;
            }
            set {
                if ((this.latestTourStartField.Equals(value) != true)) {
                    this.latestTourStartField = value;
                    this.RaisePropertyChanged("latestTourStart");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool latestTourStartSpecified {
            get {
                return this.latestTourStartFieldSpecified;
            }
            set {
                if ((this.latestTourStartFieldSpecified.Equals(value) != true)) {
                    this.latestTourStartFieldSpecified = value;
                    this.RaisePropertyChanged("latestTourStartSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int remainingBreakPeriod {
            get {
                return this.remainingBreakPeriodField;
            }
            set {
                if ((this.remainingBreakPeriodField.Equals(value) != true)) {
                    this.remainingBreakPeriodField = value;
                    this.RaisePropertyChanged("remainingBreakPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool remainingBreakPeriodSpecified {
            get {
                return this.remainingBreakPeriodFieldSpecified;
            }
            set {
                if ((this.remainingBreakPeriodFieldSpecified.Equals(value) != true)) {
                    this.remainingBreakPeriodFieldSpecified = value;
                    this.RaisePropertyChanged("remainingBreakPeriodSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int remainingDrivingTimeBeforeNextBreak {
            get {
                return this.remainingDrivingTimeBeforeNextBreakField;
            }
            set {
                if ((this.remainingDrivingTimeBeforeNextBreakField.Equals(value) != true)) {
                    this.remainingDrivingTimeBeforeNextBreakField = value;
                    this.RaisePropertyChanged("remainingDrivingTimeBeforeNextBreak");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool remainingDrivingTimeBeforeNextBreakSpecified {
            get {
                return this.remainingDrivingTimeBeforeNextBreakFieldSpecified;
            }
            set {
                if ((this.remainingDrivingTimeBeforeNextBreakFieldSpecified.Equals(value) != true)) {
                    this.remainingDrivingTimeBeforeNextBreakFieldSpecified = value;
                    this.RaisePropertyChanged("remainingDrivingTimeBeforeNextBreakSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int remainingShiftPeriod {
            get {
                return this.remainingShiftPeriodField;
            }
            set {
                if ((this.remainingShiftPeriodField.Equals(value) != true)) {
                    this.remainingShiftPeriodField = value;
                    this.RaisePropertyChanged("remainingShiftPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool remainingShiftPeriodSpecified {
            get {
                return this.remainingShiftPeriodFieldSpecified;
            }
            set {
                if ((this.remainingShiftPeriodFieldSpecified.Equals(value) != true)) {
                    this.remainingShiftPeriodFieldSpecified = value;
                    this.RaisePropertyChanged("remainingShiftPeriodSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int remainingWorkingHoursDuringShift {
            get {
                return this.remainingWorkingHoursDuringShiftField;
            }
            set {
                if ((this.remainingWorkingHoursDuringShiftField.Equals(value) != true)) {
                    this.remainingWorkingHoursDuringShiftField = value;
                    this.RaisePropertyChanged("remainingWorkingHoursDuringShift");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool remainingWorkingHoursDuringShiftSpecified {
            get {
                return this.remainingWorkingHoursDuringShiftFieldSpecified;
            }
            set {
                if ((this.remainingWorkingHoursDuringShiftFieldSpecified.Equals(value) != true)) {
                    this.remainingWorkingHoursDuringShiftFieldSpecified = value;
                    this.RaisePropertyChanged("remainingWorkingHoursDuringShiftSpecified");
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
        public int totalPeriod {
            get {
                return this.totalPeriodField;
            }
            set {
                if ((this.totalPeriodField.Equals(value) != true)) {
                    this.totalPeriodField = value;
                    this.RaisePropertyChanged("totalPeriod");
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int waitingPeriod {
            get {
                return this.waitingPeriodField;
            }
            set {
                if ((this.waitingPeriodField.Equals(value) != true)) {
                    this.waitingPeriodField = value;
                    this.RaisePropertyChanged("waitingPeriod");
                }
            }
        }
    }
}
