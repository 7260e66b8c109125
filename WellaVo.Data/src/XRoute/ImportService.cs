namespace WellaVo.Data.XRoute
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <remarks/>
    [GeneratedCode("System.Xml", "4.6.1590.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://common.xserver.ptvag.com")]
    public class WatchOptions : TransientVO
    {
        private int maximumPollingPeriodField;
        private bool maximumPollingPeriodFieldSpecified;
        private int progressUpdatePeriodField;
        private bool progressUpdatePeriodFieldSpecified;
        /// <remarks/>
        [XmlAttribute]
        public int maximumPollingPeriod
        {
            get
            {
                return maximumPollingPeriodField;
            }
            set
            {
                if ((maximumPollingPeriodField.Equals(value) == false))
                {
                    maximumPollingPeriodField = value;
                    RaisePropertyChanged("maximumPollingPeriod");
                }
            }
        }
        /// <remarks/>
        [XmlIgnore()]
        public bool maximumPollingPeriodSpecified
        {
            get
            {
                return maximumPollingPeriodFieldSpecified;
            }
            set
            {
                if ((maximumPollingPeriodFieldSpecified.Equals(value) == false))
                {
                    maximumPollingPeriodFieldSpecified = value;
                    RaisePropertyChanged("maximumPollingPeriodSpecified");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int progressUpdatePeriod
        {
            get
            {
                return progressUpdatePeriodField;
            }
            set
            {
                if ((progressUpdatePeriodField.Equals(value) == false))
                {
                    progressUpdatePeriodField = value;
                    RaisePropertyChanged("progressUpdatePeriod");
                }
            }
        }
        /// <remarks/>
        [XmlIgnore()]
        public bool progressUpdatePeriodSpecified
        {
            get
            {
                return progressUpdatePeriodFieldSpecified;
            }
            set
            {
                if ((progressUpdatePeriodFieldSpecified.Equals(value) == false))
                {
                    progressUpdatePeriodFieldSpecified = value;
                    RaisePropertyChanged("progressUpdatePeriodSpecified");
                }
            }
        }
    }

    /// <remarks/>
    [GeneratedCode("System.Xml", "4.6.1590.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://common.xserver.ptvag.com")]
    public class OptimizationProgress : TransientVO
    {
        private int currentLoopIndexField;
        private int lastLoopIndexField;
        private int progressField;
        /// <remarks/>
        [XmlAttribute]
        public int currentLoopIndex
        {
            get
            {
                return currentLoopIndexField;
            }
            set
            {
                if ((currentLoopIndexField.Equals(value) == false))
                {
                    currentLoopIndexField = value;
                    RaisePropertyChanged("currentLoopIndex");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int lastLoopIndex
        {
            get
            {
                return lastLoopIndexField;
            }
            set
            {
                if ((lastLoopIndexField.Equals(value) == false))
                {
                    lastLoopIndexField = value;
                    RaisePropertyChanged("lastLoopIndex");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int progress
        {
            get
            {
                return progressField;
            }
            set
            {
                if ((progressField.Equals(value) == false))
                {
                    progressField = value;
                    RaisePropertyChanged("progress");
                }
            }
        }
    }

    /// <remarks/>
    [GeneratedCode("System.Xml", "4.6.1590.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://common.xserver.ptvag.com")]
    public class KeyFigures : TransientVO
    {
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
        [XmlAttribute]
        public int costOfObjectiveFunction
        {
            get
            {
                return costOfObjectiveFunctionField;
            }
            set
            {
                if ((costOfObjectiveFunctionField.Equals(value) == false))
                {
                    costOfObjectiveFunctionField = value;
                    RaisePropertyChanged("costOfObjectiveFunction");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int numberOfInfeasibleOrders
        {
            get
            {
                return numberOfInfeasibleOrdersField;
            }
            set
            {
                if ((numberOfInfeasibleOrdersField.Equals(value) == false))
                {
                    numberOfInfeasibleOrdersField = value;
                    RaisePropertyChanged("numberOfInfeasibleOrders");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int numberOfScheduledOrders
        {
            get
            {
                return numberOfScheduledOrdersField;
            }
            set
            {
                if ((numberOfScheduledOrdersField.Equals(value) == false))
                {
                    numberOfScheduledOrdersField = value;
                    RaisePropertyChanged("numberOfScheduledOrders");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int numberOfScheduledVehicles
        {
            get
            {
                return numberOfScheduledVehiclesField;
            }
            set
            {
                if ((numberOfScheduledVehiclesField.Equals(value) == false))
                {
                    numberOfScheduledVehiclesField = value;
                    RaisePropertyChanged("numberOfScheduledVehicles");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int numberOfUnscheduledOrders
        {
            get
            {
                return numberOfUnscheduledOrdersField;
            }
            set
            {
                if ((numberOfUnscheduledOrdersField.Equals(value) == false))
                {
                    numberOfUnscheduledOrdersField = value;
                    RaisePropertyChanged("numberOfUnscheduledOrders");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int totalChainCost
        {
            get
            {
                return totalChainCostField;
            }
            set
            {
                if ((totalChainCostField.Equals(value) == false))
                {
                    totalChainCostField = value;
                    RaisePropertyChanged("totalChainCost");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int totalChainPeriod
        {
            get
            {
                return totalChainPeriodField;
            }
            set
            {
                if ((totalChainPeriodField.Equals(value) == false))
                {
                    totalChainPeriodField = value;
                    RaisePropertyChanged("totalChainPeriod");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int totalTourCost
        {
            get
            {
                return totalTourCostField;
            }
            set
            {
                if ((totalTourCostField.Equals(value) == false))
                {
                    totalTourCostField = value;
                    RaisePropertyChanged("totalTourCost");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int totalTourCount
        {
            get
            {
                return totalTourCountField;
            }
            set
            {
                if ((totalTourCountField.Equals(value) == false))
                {
                    totalTourCountField = value;
                    RaisePropertyChanged("totalTourCount");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int totalTourDistance
        {
            get
            {
                return totalTourDistanceField;
            }
            set
            {
                if ((totalTourDistanceField.Equals(value) == false))
                {
                    totalTourDistanceField = value;
                    RaisePropertyChanged("totalTourDistance");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int totalTourDrivingPeriod
        {
            get
            {
                return totalTourDrivingPeriodField;
            }
            set
            {
                if ((totalTourDrivingPeriodField.Equals(value) == false))
                {
                    totalTourDrivingPeriodField = value;
                    RaisePropertyChanged("totalTourDrivingPeriod");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int totalTourPeriod
        {
            get
            {
                return totalTourPeriodField;
            }
            set
            {
                if ((totalTourPeriodField.Equals(value) == false))
                {
                    totalTourPeriodField = value;
                    RaisePropertyChanged("totalTourPeriod");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int totalTourWaitingPeriod
        {
            get
            {
                return totalTourWaitingPeriodField;
            }
            set
            {
                if ((totalTourWaitingPeriodField.Equals(value) == false))
                {
                    totalTourWaitingPeriodField = value;
                    RaisePropertyChanged("totalTourWaitingPeriod");
                }
            }
        }
    }

    /// <remarks/>
    [GeneratedCode("System.Xml", "4.6.1590.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://common.xserver.ptvag.com")]
    public class ImprovementProgress : TransientVO
    {
        private KeyFigures bestPlanField;
        private KeyFigures currentPlanField;
        private KeyFigures initialPlanField;
        private int availableMachineTimeField;
        private int iterationIndexField;
        private int numberOfImprovementsField;
        private int usedMachineTimeField;
        /// <remarks/>
        [XmlElement(Order = 0, IsNullable = true)]
        public KeyFigures bestPlan
        {
            get
            {
                return bestPlanField;
            }
            set
            {
                if ((object.Equals(bestPlanField, value) == false))
                {
                    bestPlanField = value;
                    RaisePropertyChanged("bestPlan");
                }
            }
        }
        /// <remarks/>
        [XmlElement(Order = 1, IsNullable = true)]
        public KeyFigures currentPlan
        {
            get
            {
                return currentPlanField;
            }
            set
            {
                if ((object.Equals(currentPlanField, value) == false))
                {
                    currentPlanField = value;
                    RaisePropertyChanged("currentPlan");
                }
            }
        }
        /// <remarks/>
        [XmlElement(Order = 2, IsNullable = true)]
        public KeyFigures initialPlan
        {
            get
            {
                return initialPlanField;
            }
            set
            {
                if ((object.Equals(initialPlanField, value) == false))
                {
                    initialPlanField = value;
                    RaisePropertyChanged("initialPlan");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int availableMachineTime
        {
            get
            {
                return availableMachineTimeField;
            }
            set
            {
                if ((availableMachineTimeField.Equals(value) == false))
                {
                    availableMachineTimeField = value;
                    RaisePropertyChanged("availableMachineTime");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int iterationIndex
        {
            get
            {
                return iterationIndexField;
            }
            set
            {
                if ((iterationIndexField.Equals(value) == false))
                {
                    iterationIndexField = value;
                    RaisePropertyChanged("iterationIndex");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int numberOfImprovements
        {
            get
            {
                return numberOfImprovementsField;
            }
            set
            {
                if ((numberOfImprovementsField.Equals(value) == false))
                {
                    numberOfImprovementsField = value;
                    RaisePropertyChanged("numberOfImprovements");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int usedMachineTime
        {
            get
            {
                return usedMachineTimeField;
            }
            set
            {
                if ((usedMachineTimeField.Equals(value) == false))
                {
                    usedMachineTimeField = value;
                    RaisePropertyChanged("usedMachineTime");
                }
            }
        }
    }

    /// <remarks/>
    [GeneratedCode("System.Xml", "4.6.1590.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://common.xserver.ptvag.com")]
    public class DistanceMatrixCalculationProgress : TransientVO
    {
        private DistanceMatrixProgress currentDistanceMatrixProgressField;
        private int currentDimaIndexField;
        private int dimaIdField;
        private int lastDimaIndexField;
        /// <remarks/>
        [XmlElement(Order = 0, IsNullable = true)]
        public DistanceMatrixProgress currentDistanceMatrixProgress
        {
            get
            {
                return currentDistanceMatrixProgressField;
            }
            set
            {
                if ((object.Equals(currentDistanceMatrixProgressField, value) == false))
                {
                    currentDistanceMatrixProgressField = value;
                    RaisePropertyChanged("currentDistanceMatrixProgress");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int currentDimaIndex
        {
            get
            {
                return currentDimaIndexField;
            }
            set
            {
                if ((currentDimaIndexField.Equals(value) == false))
                {
                    currentDimaIndexField = value;
                    RaisePropertyChanged("currentDimaIndex");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int dimaId
        {
            get
            {
                return dimaIdField;
            }
            set
            {
                if ((dimaIdField.Equals(value) == false))
                {
                    dimaIdField = value;
                    RaisePropertyChanged("dimaId");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int lastDimaIndex
        {
            get
            {
                return lastDimaIndexField;
            }
            set
            {
                if ((lastDimaIndexField.Equals(value) == false))
                {
                    lastDimaIndexField = value;
                    RaisePropertyChanged("lastDimaIndex");
                }
            }
        }
    }

    /// <remarks/>
    [GeneratedCode("System.Xml", "4.6.1590.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://common.xserver.ptvag.com")]
    public class DistanceMatrixProgress : JobProgress
    {
        private int currentRowIndexField;
        private int lastRowIndexField;
        /// <remarks/>
        [XmlAttribute]
        public int currentRowIndex
        {
            get
            {
                return currentRowIndexField;
            }
            set
            {
                if ((currentRowIndexField.Equals(value) == false))
                {
                    currentRowIndexField = value;
                    RaisePropertyChanged("currentRowIndex");
                }
            }
        }
        /// <remarks/>
        [XmlAttribute]
        public int lastRowIndex
        {
            get
            {
                return lastRowIndexField;
            }
            set
            {
                if ((lastRowIndexField.Equals(value) == false))
                {
                    lastRowIndexField = value;
                    RaisePropertyChanged("lastRowIndex");
                }
            }
        }
    }

}
