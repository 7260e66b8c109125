namespace WellaVo.Data.XRoute {
    using WellaVo.Data.XLocate;
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Job))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BoundingBox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RequestOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CallerContextProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CallerContext))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransportPeriodRestriction))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TourRestrictions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WeeklyRestRuleAUS))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DailyRestRuleAUS))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainMultiPolygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WorkingRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WeeklyRestRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DailyRestRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BreakRule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BreakIntervals))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RegulationsBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DriverRegulationsAUS))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DriverRegulations))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DriverSettings))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BreakRuleAUS))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DistanceMatrixCalculationProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineString))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WatchOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OptimizationProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KeyFigures))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ImprovementProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TourOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(JobProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZoneLoadingProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TerritoryProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClusterProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DistanceMatrixProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BulkProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RouteInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CommuterTravelTrend))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TourPointDesc))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WaypointDesc))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LinearRing))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Polygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Point))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BulkRouteInfoResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReachableObjects))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReachableObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmissionsHBEFA31))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmissionsHBEFA32))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Emissions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FeatureDescription))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainMultiPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainLineString))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainPolygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NormSpeed))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SegmentAttributes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpeedLimits))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpeedLimit))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ResultListOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CENEmissionConfiguration))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DetailDescriptionOption))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainLinearRing))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KML))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CENEmissionConversionFactors))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EmissionType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CENEmissions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CENEmissions2012))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainGeometryCollection))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainGeometryBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UniqueGeoID))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RoutingOption))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VehicleOption))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ViaType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Interval))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RouteManoeuvre))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BrunnelManoeuvre))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ManoeuvreAttributes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UrbanManoeuvre))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RouteListSegment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CENEmissionScenarios))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CENEmissions2011))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CO2DecreeFrance2011))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AustraliaNGA2011))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UKDefra2014))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AustraliaNGA2015))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HBEFAType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExceptionPath))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DynamicInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecreationPeriods))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TourEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TourPointResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CountryInfoVehicleOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CountryInfoOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TollScenario))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiLineString))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReachInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IsochroneSegment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IsochroneInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IsochroneOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExpansionDescription))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Isochrone))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Reach))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReachableObjectsOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReachableObjectDescr))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlainMultiLineString))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TourSummary))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TourPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeEvent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WayPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MatrixOptions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MatrixInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Tour))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EncodedGeometryBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExtendedRoute))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EncodedGeometry))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GeometryCollection))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiPolygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BulkRouteInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CountryInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TollStationDescription))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TollTotals))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PartTollCosts))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TollCost))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Route))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BoundingRectangle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ManoeuvreGroup))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExtWayPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TollCostInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AdvancedTour))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlanProgress))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://value.core.jabba.ptvag.com")]
    public abstract partial class TransientVO : object, System.ComponentModel.INotifyPropertyChanged {
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UnexpectedException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TableNotFoundException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DatabaseException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OptimisticRollbackException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConstraintViolationException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RemoteAccessException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FinderException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CreateException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RemoveException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectNotFoundException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XRouteException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ParameterNotSetException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IllegalParameterException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XServiceException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BusinessException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DuplicateKeyException))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public class BaseException : object, System.ComponentModel.INotifyPropertyChanged {
        
        private StackElement stackElementField;

        private string transactionIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public StackElement stackElement {
            get {
                return this.stackElementField;
            }
            set {
                if ((object.Equals(this.stackElementField, value) != true)) {
                    this.stackElementField = value;
                    this.RaisePropertyChanged("stackElement");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string transactionId {
            get {
                return this.transactionIdField;
            }
            set {
                if ((string.Equals(this.transactionIdField, value, System.StringComparison.Ordinal) != true)) {
                    this.transactionIdField = value;
                    this.RaisePropertyChanged("transactionId");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public class StackElement : object, System.ComponentModel.INotifyPropertyChanged {
        
        private StackElement causeField;
        
        private string[] wrappedContextField;
        
        private string classNameField;
        
        private string errorKeyField;
        
        private string messageField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public StackElement cause {
            get {
                return this.causeField;
            }
            set {
                if ((object.Equals(this.causeField, value) != true)) {
                    this.causeField = value;
                    this.RaisePropertyChanged("cause");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("String", Namespace="http://wrappertypes.service.jabba.ptvag.com")]
        public string[] wrappedContext {
            get {
                return this.wrappedContextField;
            }
            set {
                if ((object.Equals(this.wrappedContext, value) != true)) {
                    this.wrappedContextField = value;
                    this.RaisePropertyChanged("wrappedContext");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string className {
            get {
                return this.classNameField;
            }
            set {
                if ((string.Equals(this.classNameField, value, System.StringComparison.Ordinal) != true)) {
                    this.classNameField = value;
                    this.RaisePropertyChanged("className");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string errorKey {
            get {
                return this.errorKeyField;
            }
            set {
                if ((string.Equals(this.errorKeyField, value, System.StringComparison.Ordinal) != true)) {
                    this.errorKeyField = value;
                    this.RaisePropertyChanged("errorKey");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string message {
            get {
                return this.messageField;
            }
            set {
                if ((string.Equals(this.messageField, value, System.StringComparison.Ordinal) != true)) {
                    this.messageField = value;
                    this.RaisePropertyChanged("message");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
