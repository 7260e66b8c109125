namespace WellaVo.Data.XRoute {
    using WellaVo.Data.XLocate;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class TollStationDescription : TransientVO {
        
        private TollManoeuvreType manoeuvreTypeField;
        
        private int routeListIndexField;
        
        private string timeField;
        
        private InfoNodeType tollLocationTypeField;
        
        private int tollStationIDField;
        
        private string tollStationNameField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TollManoeuvreType manoeuvreType {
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
        public int routeListIndex {
            get {
                return this.routeListIndexField;
            }
            set {
                if ((this.routeListIndexField.Equals(value) != true)) {
                    this.routeListIndexField = value;
                    this.RaisePropertyChanged("routeListIndex");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string time {
            get {
                return this.timeField;
            }
            set {
                if ((string.Equals(this.timeField, value, System.StringComparison.Ordinal) != true)) {
                    this.timeField = value;
                    this.RaisePropertyChanged("time");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InfoNodeType tollLocationType {
            get {
                return this.tollLocationTypeField;
            }
            set {
                if ((this.tollLocationTypeField.Equals(value) != true)) {
                    this.tollLocationTypeField = value;
                    this.RaisePropertyChanged("tollLocationType");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int tollStationID {
            get {
                return this.tollStationIDField;
            }
            set {
                if ((this.tollStationIDField.Equals(value) != true)) {
                    this.tollStationIDField = value;
                    this.RaisePropertyChanged("tollStationID");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tollStationName {
            get {
                return this.tollStationNameField;
            }
            set {
                if ((string.Equals(this.tollStationNameField, value, System.StringComparison.Ordinal) != true)) {
                    this.tollStationNameField = value;
                    this.RaisePropertyChanged("tollStationName");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class TollCostInfo : TransientVO {
        
        private TollStationDescription tollStationFromField;
        
        private TollStationDescription tollStationToField;
        
        private Currency currencyField;
        
        private string currencyNameField;
        
        private string streetNameField;
        
        private int tollDistanceField;
        
        private int tollPriceField;
        
        private int tollProviderIDField;
        
        private string tollProviderNameField;
        
        private int tollSectionIDField;
        
        private string tollSectionNameField;
        
        private TollType tollTypeField;
        
        private int vehicleTarifIDField;
        
        private bool vehicleTarifIDFieldSpecified;
        
        private int waypointIndexField;
        
        private bool waypointIndexFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public TollStationDescription tollStationFrom {
            get {
                return this.tollStationFromField;
            }
            set {
                if ((object.Equals(this.tollStationFromField, value) != true)) {
                    this.tollStationFromField = value;
                    this.RaisePropertyChanged("tollStationFrom");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public TollStationDescription tollStationTo {
            get {
                return this.tollStationToField;
            }
            set {
                if ((object.Equals(this.tollStationToField, value) != true)) {
                    this.tollStationToField = value;
                    this.RaisePropertyChanged("tollStationTo");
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
        public string streetName {
            get {
                return this.streetNameField;
            }
            set {
                if ((string.Equals(this.streetNameField, value, System.StringComparison.Ordinal) != true)) {
                    this.streetNameField = value;
                    this.RaisePropertyChanged("streetName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int tollDistance {
            get {
                return this.tollDistanceField;
            }
            set {
                if ((this.tollDistanceField.Equals(value) != true)) {
                    this.tollDistanceField = value;
                    this.RaisePropertyChanged("tollDistance");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int tollPrice {
            get {
                return this.tollPriceField;
            }
            set {
                if ((this.tollPriceField.Equals(value) != true)) {
                    this.tollPriceField = value;
                    this.RaisePropertyChanged("tollPrice");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int tollProviderID {
            get {
                return this.tollProviderIDField;
            }
            set {
                if ((this.tollProviderIDField.Equals(value) != true)) {
                    this.tollProviderIDField = value;
                    this.RaisePropertyChanged("tollProviderID");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tollProviderName {
            get {
                return this.tollProviderNameField;
            }
            set {
                if ((string.Equals(this.tollProviderNameField, value, System.StringComparison.Ordinal) != true)) {
                    this.tollProviderNameField = value;
                    this.RaisePropertyChanged("tollProviderName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int tollSectionID {
            get {
                return this.tollSectionIDField;
            }
            set {
                if ((this.tollSectionIDField.Equals(value) != true)) {
                    this.tollSectionIDField = value;
                    this.RaisePropertyChanged("tollSectionID");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tollSectionName {
            get {
                return this.tollSectionNameField;
            }
            set {
                if ((string.Equals(this.tollSectionNameField, value, System.StringComparison.Ordinal) != true)) {
                    this.tollSectionNameField = value;
                    this.RaisePropertyChanged("tollSectionName");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TollType tollType {
            get {
                return this.tollTypeField;
            }
            set {
                if ((this.tollTypeField.Equals(value) != true)) {
                    this.tollTypeField = value;
                    this.RaisePropertyChanged("tollType");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int vehicleTarifID {
            get {
                return this.vehicleTarifIDField;
            }
            set {
                if ((this.vehicleTarifIDField.Equals(value) != true)) {
                    this.vehicleTarifIDField = value;
                    this.RaisePropertyChanged("vehicleTarifID");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTarifIDSpecified {
            get {
                return this.vehicleTarifIDFieldSpecified;
            }
            set {
                if ((this.vehicleTarifIDFieldSpecified.Equals(value) != true)) {
                    this.vehicleTarifIDFieldSpecified = value;
                    this.RaisePropertyChanged("vehicleTarifIDSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int waypointIndex {
            get {
                return this.waypointIndexField;
            }
            set {
                if ((this.waypointIndexField.Equals(value) != true)) {
                    this.waypointIndexField = value;
                    this.RaisePropertyChanged("waypointIndex");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waypointIndexSpecified {
            get {
                return this.waypointIndexFieldSpecified;
            }
            set {
                if ((this.waypointIndexFieldSpecified.Equals(value) != true)) {
                    this.waypointIndexFieldSpecified = value;
                    this.RaisePropertyChanged("waypointIndexSpecified");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class CountryInfo : TransientVO {
        
        private RouteInfo partRouteInfoField;
        
        private RouteInfo[] wrappedPerNCRouteInfoField;
        
        private int[] wrappedPerTypeTollDistanceField;
        
        private int[] wrappedPerTypeTollPriceField;
        
        private TollCostInfo[] wrappedTollCostInfosField;
        
        private TollTotals tollTotalsField;
        
        private string additionalInfoField;
        
        private double costsPercentageToPassOnField;
        
        private bool costsPercentageToPassOnFieldSpecified;
        
        private string countryCodeField;
        
        private Currency currencyField;
        
        private string currencyISOCodeField;
        
        private string currencyNameField;
        
        private int iuCodeField;
        
        private int scenarioIdField;
        
        private bool scenarioIdFieldSpecified;
        
        private string tollNameField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public RouteInfo partRouteInfo {
            get {
                return this.partRouteInfoField;
            }
            set {
                if ((object.Equals(this.partRouteInfoField, value) != true)) {
                    this.partRouteInfoField = value;
                    this.RaisePropertyChanged("partRouteInfo");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        public RouteInfo[] wrappedPerNCRouteInfo {
            get {
                return this.wrappedPerNCRouteInfoField;
            }
            set {
                if ((object.Equals(this.wrappedPerNCRouteInfo, value) != true)) {
                    this.wrappedPerNCRouteInfoField = value;
                    this.RaisePropertyChanged("wrappedPerNCRouteInfo");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Int", Namespace="http://wrappertypes.service.jabba.ptvag.com", IsNullable=false)]
        public int[] wrappedPerTypeTollDistance {
            get {
                return this.wrappedPerTypeTollDistanceField;
            }
            set {
                if ((object.Equals(this.wrappedPerTypeTollDistance, value) != true)) {
                    this.wrappedPerTypeTollDistanceField = value;
                    this.RaisePropertyChanged("wrappedPerTypeTollDistance");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Int", Namespace="http://wrappertypes.service.jabba.ptvag.com", IsNullable=false)]
        public int[] wrappedPerTypeTollPrice {
            get {
                return this.wrappedPerTypeTollPriceField;
            }
            set {
                if ((object.Equals(this.wrappedPerTypeTollPrice, value) != true)) {
                    this.wrappedPerTypeTollPriceField = value;
                    this.RaisePropertyChanged("wrappedPerTypeTollPrice");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=4)]
        public TollCostInfo[] wrappedTollCostInfos {
            get {
                return this.wrappedTollCostInfosField;
            }
            set {
                if ((object.Equals(this.wrappedTollCostInfos, value) != true)) {
                    this.wrappedTollCostInfosField = value;
                    this.RaisePropertyChanged("wrappedTollCostInfos");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public TollTotals tollTotals {
            get {
                return this.tollTotalsField;
            }
            set {
                if ((object.Equals(this.tollTotalsField, value) != true)) {
                    this.tollTotalsField = value;
                    this.RaisePropertyChanged("tollTotals");
                }
            }
        }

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
        public double costsPercentageToPassOn {
            get {
                return this.costsPercentageToPassOnField;
            }
            set {
                if (((this.costsPercentageToPassOnField == value) != true)) {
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool scenarioIdSpecified {
            get {
                return this.scenarioIdFieldSpecified;
            }
            set {
                if ((this.scenarioIdFieldSpecified.Equals(value) != true)) {
                    this.scenarioIdFieldSpecified = value;
                    this.RaisePropertyChanged("scenarioIdSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tollName {
            get {
                return this.tollNameField;
            }
            set {
                if ((string.Equals(this.tollNameField, value, System.StringComparison.Ordinal) != true)) {
                    this.tollNameField = value;
                    this.RaisePropertyChanged("tollName");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Tour))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AdvancedTour))]
    public class ExtendedRoute : TransientVO {
        
        private CountryInfo[] wrappedCountryInfosField;
        
        private PartTollCosts[] wrappedPartTollCostsField;
        
        private Route routeField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public CountryInfo[] wrappedCountryInfos {
            get {
                return this.wrappedCountryInfosField;
            }
            set {
                if ((object.Equals(this.wrappedCountryInfos, value) != true)) {
                    this.wrappedCountryInfosField = value;
                    this.RaisePropertyChanged("wrappedCountryInfos");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        public PartTollCosts[] wrappedPartTollCosts {
            get {
                return this.wrappedPartTollCostsField;
            }
            set {
                if ((object.Equals(this.wrappedPartTollCosts, value) != true)) {
                    this.wrappedPartTollCostsField = value;
                    this.RaisePropertyChanged("wrappedPartTollCosts");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public Route route {
            get {
                return this.routeField;
            }
            set {
                if ((object.Equals(this.routeField, value) != true)) {
                    this.routeField = value;
                    this.RaisePropertyChanged("route");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class AdvancedTour : ExtendedRoute {
        
        private RecreationPeriods recreationPeriodsField;
        
        private TourEvent[] wrappedTourEventsField;
        
        private TourPointResult[] wrappedTourPointResultsField;
        
        private int defermentPotentialField;
        
        private int genuineWaitingPeriodField;
        
        private bool isViolatedField;
        
        private string remainingPeriodsField;
        
        private System.DateTime startTimeField;
        
        private bool startTimeFieldSpecified;
        
        private int tourPeriodField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public RecreationPeriods recreationPeriods {
            get {
                return this.recreationPeriodsField;
            }
            set {
                if ((object.Equals(this.recreationPeriodsField, value) != true)) {
                    this.recreationPeriodsField = value;
                    this.RaisePropertyChanged("recreationPeriods");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        public TourEvent[] wrappedTourEvents {
            get {
                return this.wrappedTourEventsField;
            }
            set {
                if ((object.Equals(this.wrappedTourEvents, value) != true)) {
                    this.wrappedTourEventsField = value;
                    this.RaisePropertyChanged("wrappedTourEvents");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=2)]
        public TourPointResult[] wrappedTourPointResults {
            get {
                return this.wrappedTourPointResultsField;
            }
            set {
                if ((object.Equals(this.wrappedTourPointResults, value) != true)) {
                    this.wrappedTourPointResultsField = value;
                    this.RaisePropertyChanged("wrappedTourPointResults");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int defermentPotential {
            get {
                return this.defermentPotentialField;
            }
            set {
                if ((this.defermentPotentialField.Equals(value) != true)) {
                    this.defermentPotentialField = value;
                    this.RaisePropertyChanged("defermentPotential");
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
        public bool isViolated {
            get {
                return this.isViolatedField;
            }
            set {
                if ((this.isViolatedField.Equals(value) != true)) {
                    this.isViolatedField = value;
                    this.RaisePropertyChanged("isViolated");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string remainingPeriods {
            get {
                return this.remainingPeriodsField;
            }
            set {
                if ((string.Equals(this.remainingPeriodsField, value, System.StringComparison.Ordinal) != true)) {
                    this.remainingPeriodsField = value;
                    this.RaisePropertyChanged("remainingPeriods");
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
        public int tourPeriod {
            get {
                return this.tourPeriodField;
            }
            set {
                if ((this.tourPeriodField.Equals(value) != true)) {
                    this.tourPeriodField = value;
                    this.RaisePropertyChanged("tourPeriod");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class Tour : ExtendedRoute {
        
        private TimeEvent[] wrappedTimeEventsField;
        
        private TourPoint[] wrappedTourPointsField;
        
        private TourSummary tourSummaryField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public TimeEvent[] wrappedTimeEvents {
            get {
                return this.wrappedTimeEventsField;
            }
            set {
                if ((object.Equals(this.wrappedTimeEvents, value) != true)) {
                    this.wrappedTimeEventsField = value;
                    this.RaisePropertyChanged("wrappedTimeEvents");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        public TourPoint[] wrappedTourPoints {
            get {
                return this.wrappedTourPointsField;
            }
            set {
                if ((object.Equals(this.wrappedTourPoints, value) != true)) {
                    this.wrappedTourPointsField = value;
                    this.RaisePropertyChanged("wrappedTourPoints");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public TourSummary tourSummary {
            get {
                return this.tourSummaryField;
            }
            set {
                if ((object.Equals(this.tourSummaryField, value) != true)) {
                    this.tourSummaryField = value;
                    this.RaisePropertyChanged("tourSummary");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class MatrixInfo : TransientVO {
        
        private RouteInfo[] wrappedMatrixInfoField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public RouteInfo[] wrappedMatrixInfo {
            get {
                return this.wrappedMatrixInfoField;
            }
            set {
                if ((object.Equals(this.wrappedMatrixInfo, value) != true)) {
                    this.wrappedMatrixInfoField = value;
                    this.RaisePropertyChanged("wrappedMatrixInfo");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class MatrixOptions : TransientVO {
        
        private ExceptionPath[] wrappedExceptionPathsField;
        
        private int[] wrappedNcFilterField;
        
        private bool tollField;
        
        private bool travelTrendDepartureTimeField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public ExceptionPath[] wrappedExceptionPaths {
            get {
                return this.wrappedExceptionPathsField;
            }
            set {
                if ((object.Equals(this.wrappedExceptionPaths, value) != true)) {
                    this.wrappedExceptionPathsField = value;
                    this.RaisePropertyChanged("wrappedExceptionPaths");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Int", Namespace="http://wrappertypes.service.jabba.ptvag.com", IsNullable=false)]
        public int[] wrappedNcFilter {
            get {
                return this.wrappedNcFilterField;
            }
            set {
                if ((object.Equals(this.wrappedNcFilter, value) != true)) {
                    this.wrappedNcFilterField = value;
                    this.RaisePropertyChanged("wrappedNcFilter");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool toll {
            get {
                return this.tollField;
            }
            set {
                if ((this.tollField.Equals(value) != true)) {
                    this.tollField = value;
                    this.RaisePropertyChanged("toll");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool travelTrendDepartureTime {
            get {
                return this.travelTrendDepartureTimeField;
            }
            set {
                if ((this.travelTrendDepartureTimeField.Equals(value) != true)) {
                    this.travelTrendDepartureTimeField = value;
                    this.RaisePropertyChanged("travelTrendDepartureTime");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class ExceptionPath : TransientVO {
        
        private LineString intersectingLineField;
        
        private UniqueGeoID[] wrappedNodesField;
        
        private LineString polylineField;
        
        private int absTimeMalusField;
        
        private bool absTimeMalusFieldSpecified;
        
        private string binaryPathDescField;
        
        private string extSegmentsField;
        
        private int relMalusField;
        
        private string streetField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public LineString intersectingLine {
            get {
                return this.intersectingLineField;
            }
            set {
                if ((object.Equals(this.intersectingLineField, value) != true)) {
                    this.intersectingLineField = value;
                    this.RaisePropertyChanged("intersectingLine");
                }
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        public UniqueGeoID[] wrappedNodes {
            get {
                return this.wrappedNodesField;
            }
            set {
                if ((object.Equals(this.wrappedNodes, value) != true)) {
                    this.wrappedNodesField = value;
                    this.RaisePropertyChanged("wrappedNodes");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public LineString polyline {
            get {
                return this.polylineField;
            }
            set {
                if ((object.Equals(this.polylineField, value) != true)) {
                    this.polylineField = value;
                    this.RaisePropertyChanged("polyline");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int absTimeMalus {
            get {
                return this.absTimeMalusField;
            }
            set {
                if ((this.absTimeMalusField.Equals(value) != true)) {
                    this.absTimeMalusField = value;
                    this.RaisePropertyChanged("absTimeMalus");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool absTimeMalusSpecified {
            get {
                return this.absTimeMalusFieldSpecified;
            }
            set {
                if ((this.absTimeMalusFieldSpecified.Equals(value) != true)) {
                    this.absTimeMalusFieldSpecified = value;
                    this.RaisePropertyChanged("absTimeMalusSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string binaryPathDesc {
            get {
                return this.binaryPathDescField;
            }
            set {
                if ((string.Equals(this.binaryPathDescField, value, System.StringComparison.Ordinal) != true)) {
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
                if ((string.Equals(this.extSegmentsField, value, System.StringComparison.Ordinal) != true)) {
                    this.extSegmentsField = value;
                    this.RaisePropertyChanged("extSegments");
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int relMalus {
            get {
                return this.relMalusField;
            }
            set {
                if ((this.relMalusField.Equals(value) != true)) {
                    this.relMalusField = value;
                    this.RaisePropertyChanged("relMalus");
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
    public class HBEFAType : TransientVO {
        
        private HBEFAVersion versionField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HBEFAVersion version {
            get {
                return this.versionField;
            }
            set {
                if ((this.versionField.Equals(value) != true)) {
                    this.versionField = value;
                    this.RaisePropertyChanged("version");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xroute.xserver.ptvag.com")]
    public class EmissionType : TransientVO {
        
        private EmissionLevel emissionLevelField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EmissionLevel emissionLevel {
            get {
                return this.emissionLevelField;
            }
            set {
                if ((this.emissionLevelField.Equals(value) != true)) {
                    this.emissionLevelField = value;
                    this.RaisePropertyChanged("emissionLevel");
                }
            }
        }
    }
}
