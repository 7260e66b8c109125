namespace WellaVo.Data.XLocate {
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public class XServiceException : BusinessException {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IllegalParameterException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XLocateException))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ParameterNotSetException))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XServiceException))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://exception.core.jabba.ptvag.com")]
    public class BusinessException : BaseException {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://baseservices.service.jabba.ptvag.com")]
    public class CallerContextProperty : TransientVO {
        
        private string keyField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key {
            get {
                return this.keyField;
            }
            set {
                if ((string.Equals(this.keyField, value, System.StringComparison.Ordinal) != true)) {
                    this.keyField = value;
                    this.RaisePropertyChanged("key");
                }
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://baseservices.service.jabba.ptvag.com")]
    public class CallerContext : TransientVO {
        
        private CallerContextProperty[] wrappedPropertiesField;
        
        private string log1Field;
        
        private string log2Field;
        
        private string log3Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public CallerContextProperty[] wrappedProperties {
            get {
                return this.wrappedPropertiesField;
            }
            set {
                if ((object.Equals(this.wrappedProperties, value) != true)) {
                    this.wrappedPropertiesField = value;
                    this.RaisePropertyChanged("wrappedProperties");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string log1 {
            get {
                return this.log1Field;
            }
            set {
                if ((string.Equals(this.log1Field, value, System.StringComparison.Ordinal) != true)) {
                    this.log1Field = value;
                    this.RaisePropertyChanged("log1");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string log2 {
            get {
                return this.log2Field;
            }
            set {
                if ((string.Equals(this.log2Field, value, System.StringComparison.Ordinal) != true)) {
                    this.log2Field = value;
                    this.RaisePropertyChanged("log2");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string log3 {
            get {
                return this.log3Field;
            }
            set {
                if ((string.Equals(this.log3Field, value, System.StringComparison.Ordinal) != true)) {
                    this.log3Field = value;
                    this.RaisePropertyChanged("log3");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public class WatchOptions : TransientVO {
        
        private int maximumPollingPeriodField;
        
        private bool maximumPollingPeriodFieldSpecified;
        
        private int progressUpdatePeriodField;
        
        private bool progressUpdatePeriodFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int maximumPollingPeriod {
            get {
                return this.maximumPollingPeriodField;
            }
            set {
                if ((this.maximumPollingPeriodField.Equals(value) != true)) {
                    this.maximumPollingPeriodField = value;
                    this.RaisePropertyChanged("maximumPollingPeriod");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maximumPollingPeriodSpecified {
            get {
                return this.maximumPollingPeriodFieldSpecified;
            }
            set {
                if ((this.maximumPollingPeriodFieldSpecified.Equals(value) != true)) {
                    this.maximumPollingPeriodFieldSpecified = value;
                    this.RaisePropertyChanged("maximumPollingPeriodSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int progressUpdatePeriod {
            get {
                return this.progressUpdatePeriodField;
            }
            set {
                if ((this.progressUpdatePeriodField.Equals(value) != true)) {
                    this.progressUpdatePeriodField = value;
                    this.RaisePropertyChanged("progressUpdatePeriod");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool progressUpdatePeriodSpecified {
            get {
                return this.progressUpdatePeriodFieldSpecified;
            }
            set {
                if ((this.progressUpdatePeriodFieldSpecified.Equals(value) != true)) {
                    this.progressUpdatePeriodFieldSpecified = value;
                    this.RaisePropertyChanged("progressUpdatePeriodSpecified");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ZoneLoadingProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TerritoryProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ClusterProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PlanProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DistanceMatrixProgress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BulkProgress))]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public abstract class JobProgress : TransientVO {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public class OptimizationProgress : TransientVO {
        
        private int currentLoopIndexField;
        
        private int lastLoopIndexField;
        
        private int progressField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int currentLoopIndex {
            get {
                return this.currentLoopIndexField;
            }
            set {
                if ((this.currentLoopIndexField.Equals(value) != true)) {
                    this.currentLoopIndexField = value;
                    this.RaisePropertyChanged("currentLoopIndex");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int lastLoopIndex {
            get {
                return this.lastLoopIndexField;
            }
            set {
                if ((this.lastLoopIndexField.Equals(value) != true)) {
                    this.lastLoopIndexField = value;
                    this.RaisePropertyChanged("lastLoopIndex");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int progress {
            get {
                return this.progressField;
            }
            set {
                if ((this.progressField.Equals(value) != true)) {
                    this.progressField = value;
                    this.RaisePropertyChanged("progress");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public class KeyFigures : TransientVO {
        
        private int costOfObjectiveFunctionField;
        
        private int numberOfInfeasibleOrdersField;
        
        private int numberOfScheduledOrdersField;
        
        private int numberOfScheduledVehiclesField;
        
        private int numberOfUnscheduledOrdersField;
        
        private int totalChainCostField;
        
        private int totalChainPeriodField;
        
        private int totalTourCostField;
        
        private int totalTourCountField;
        
        private int totalTourDistanceField;
        
        private int totalTourDrivingPeriodField;
        
        private int totalTourPeriodField;
        
        private int totalTourWaitingPeriodField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int costOfObjectiveFunction {
            get {
                return this.costOfObjectiveFunctionField;
            }
            set {
                if ((this.costOfObjectiveFunctionField.Equals(value) != true)) {
                    this.costOfObjectiveFunctionField = value;
                    this.RaisePropertyChanged("costOfObjectiveFunction");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfInfeasibleOrders {
            get {
                return this.numberOfInfeasibleOrdersField;
            }
            set {
                if ((this.numberOfInfeasibleOrdersField.Equals(value) != true)) {
                    this.numberOfInfeasibleOrdersField = value;
                    this.RaisePropertyChanged("numberOfInfeasibleOrders");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfScheduledOrders {
            get {
                return this.numberOfScheduledOrdersField;
            }
            set {
                if ((this.numberOfScheduledOrdersField.Equals(value) != true)) {
                    this.numberOfScheduledOrdersField = value;
                    this.RaisePropertyChanged("numberOfScheduledOrders");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfScheduledVehicles {
            get {
                return this.numberOfScheduledVehiclesField;
            }
            set {
                if ((this.numberOfScheduledVehiclesField.Equals(value) != true)) {
                    this.numberOfScheduledVehiclesField = value;
                    this.RaisePropertyChanged("numberOfScheduledVehicles");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfUnscheduledOrders {
            get {
                return this.numberOfUnscheduledOrdersField;
            }
            set {
                if ((this.numberOfUnscheduledOrdersField.Equals(value) != true)) {
                    this.numberOfUnscheduledOrdersField = value;
                    this.RaisePropertyChanged("numberOfUnscheduledOrders");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int totalChainCost {
            get {
                return this.totalChainCostField;
            }
            set {
                if ((this.totalChainCostField.Equals(value) != true)) {
                    this.totalChainCostField = value;
                    this.RaisePropertyChanged("totalChainCost");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int totalChainPeriod {
            get {
                return this.totalChainPeriodField;
            }
            set {
                if ((this.totalChainPeriodField.Equals(value) != true)) {
                    this.totalChainPeriodField = value;
                    this.RaisePropertyChanged("totalChainPeriod");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int totalTourCost {
            get {
                return this.totalTourCostField;
            }
            set {
                if ((this.totalTourCostField.Equals(value) != true)) {
                    this.totalTourCostField = value;
                    this.RaisePropertyChanged("totalTourCost");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int totalTourCount {
            get {
                return this.totalTourCountField;
            }
            set {
                if ((this.totalTourCountField.Equals(value) != true)) {
                    this.totalTourCountField = value;
                    this.RaisePropertyChanged("totalTourCount");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int totalTourDistance {
            get {
                return this.totalTourDistanceField;
            }
            set {
                if ((this.totalTourDistanceField.Equals(value) != true)) {
                    this.totalTourDistanceField = value;
                    this.RaisePropertyChanged("totalTourDistance");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int totalTourDrivingPeriod {
            get {
                return this.totalTourDrivingPeriodField;
            }
            set {
                if ((this.totalTourDrivingPeriodField.Equals(value) != true)) {
                    this.totalTourDrivingPeriodField = value;
                    this.RaisePropertyChanged("totalTourDrivingPeriod");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int totalTourPeriod {
            get {
                return this.totalTourPeriodField;
            }
            set {
                if ((this.totalTourPeriodField.Equals(value) != true)) {
                    this.totalTourPeriodField = value;
                    this.RaisePropertyChanged("totalTourPeriod");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int totalTourWaitingPeriod {
            get {
                return this.totalTourWaitingPeriodField;
            }
            set {
                if ((this.totalTourWaitingPeriodField.Equals(value) != true)) {
                    this.totalTourWaitingPeriodField = value;
                    this.RaisePropertyChanged("totalTourWaitingPeriod");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public class ImprovementProgress : TransientVO {
        
        private KeyFigures bestPlanField;
        
        private KeyFigures currentPlanField;
        
        private KeyFigures initialPlanField;
        
        private int availableMachineTimeField;
        
        private int iterationIndexField;
        
        private int numberOfImprovementsField;
        
        private int usedMachineTimeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public KeyFigures bestPlan {
            get {
                return this.bestPlanField;
            }
            set {
                if ((object.Equals(this.bestPlanField, value) != true)) {
                    this.bestPlanField = value;
                    this.RaisePropertyChanged("bestPlan");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public KeyFigures currentPlan {
            get {
                return this.currentPlanField;
            }
            set {
                if ((object.Equals(this.currentPlanField, value) != true)) {
                    this.currentPlanField = value;
                    this.RaisePropertyChanged("currentPlan");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public KeyFigures initialPlan {
            get {
                return this.initialPlanField;
            }
            set {
                if ((object.Equals(this.initialPlanField, value) != true)) {
                    this.initialPlanField = value;
                    this.RaisePropertyChanged("initialPlan");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int availableMachineTime {
            get {
                return this.availableMachineTimeField;
            }
            set {
                if ((this.availableMachineTimeField.Equals(value) != true)) {
                    this.availableMachineTimeField = value;
                    this.RaisePropertyChanged("availableMachineTime");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int iterationIndex {
            get {
                return this.iterationIndexField;
            }
            set {
                if ((this.iterationIndexField.Equals(value) != true)) {
                    this.iterationIndexField = value;
                    this.RaisePropertyChanged("iterationIndex");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int numberOfImprovements {
            get {
                return this.numberOfImprovementsField;
            }
            set {
                if ((this.numberOfImprovementsField.Equals(value) != true)) {
                    this.numberOfImprovementsField = value;
                    this.RaisePropertyChanged("numberOfImprovements");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int usedMachineTime {
            get {
                return this.usedMachineTimeField;
            }
            set {
                if ((this.usedMachineTimeField.Equals(value) != true)) {
                    this.usedMachineTimeField = value;
                    this.RaisePropertyChanged("usedMachineTime");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public class DistanceMatrixProgress : JobProgress {
        
        private int currentRowIndexField;
        
        private int lastRowIndexField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int currentRowIndex {
            get {
                return this.currentRowIndexField;
            }
            set {
                if ((this.currentRowIndexField.Equals(value) != true)) {
                    this.currentRowIndexField = value;
                    this.RaisePropertyChanged("currentRowIndex");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int lastRowIndex {
            get {
                return this.lastRowIndexField;
            }
            set {
                if ((this.lastRowIndexField.Equals(value) != true)) {
                    this.lastRowIndexField = value;
                    this.RaisePropertyChanged("lastRowIndex");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public class DistanceMatrixCalculationProgress : TransientVO {
        
        private DistanceMatrixProgress currentDistanceMatrixProgressField;
        
        private int currentDimaIndexField;
        
        private int dimaIdField;
        
        private int lastDimaIndexField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public DistanceMatrixProgress currentDistanceMatrixProgress {
            get {
                return this.currentDistanceMatrixProgressField;
            }
            set {
                if ((object.Equals(this.currentDistanceMatrixProgressField, value) != true)) {
                    this.currentDistanceMatrixProgressField = value;
                    this.RaisePropertyChanged("currentDistanceMatrixProgress");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int currentDimaIndex {
            get {
                return this.currentDimaIndexField;
            }
            set {
                if ((this.currentDimaIndexField.Equals(value) != true)) {
                    this.currentDimaIndexField = value;
                    this.RaisePropertyChanged("currentDimaIndex");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int dimaId {
            get {
                return this.dimaIdField;
            }
            set {
                if ((this.dimaIdField.Equals(value) != true)) {
                    this.dimaIdField = value;
                    this.RaisePropertyChanged("dimaId");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int lastDimaIndex {
            get {
                return this.lastDimaIndexField;
            }
            set {
                if ((this.lastDimaIndexField.Equals(value) != true)) {
                    this.lastDimaIndexField = value;
                    this.RaisePropertyChanged("lastDimaIndex");
                }
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1590.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://common.xserver.ptvag.com")]
    public class ZoneLoadingProgress : JobProgress {
        
        private string actionField;
        
        private int optimizationProgressField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string action {
            get {
                return this.actionField;
            }
            set {
                if ((string.Equals(this.actionField, value, System.StringComparison.Ordinal) != true)) {
                    this.actionField = value;
                    this.RaisePropertyChanged("action");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int optimizationProgress {
            get {
                return this.optimizationProgressField;
            }
            set {
                if ((this.optimizationProgressField.Equals(value) != true)) {
                    this.optimizationProgressField = value;
                    this.RaisePropertyChanged("optimizationProgress");
                }
            }
        }
    }
}
