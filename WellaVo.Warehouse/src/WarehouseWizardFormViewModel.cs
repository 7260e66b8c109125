/*
 * Drives a wizard that edits a warehouse and the grid of storage cells derived from it. InitModel
 * has to run first: it creates a new warehouse, or loads a stored one with its cells, rebuilds the
 * aisle list and the two counts from those cells and fills Cells. The user edits Aisles through
 * the two commands and sets BayCount and HeightCount. Leaving step 3 rebuilds Cells from those
 * values, and SaveChanges attaches each generated cell the warehouse does not yet hold before the
 * base class saves.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Warehouse
{
    /// <summary>
    /// Four steps: 1 the warehouse itself, 2 its aisles, 3 bays per aisle and heights per bay, 4
    /// the cells that will be stored. Next on step 4 saves; a delete opens on step 4.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WarehouseWizardFormViewModel : FormViewModelBase<Data.Models.Warehouse>
    {
        private int step;
        private string newAisle;
        private AisleClass selectedAisle;
        private int bayCount;
        private int heightCount;
        private ObservableCollection<AisleClass> aisles;
        private ObservableCollection<WarehouseCell> cells;

        public WarehouseWizardFormViewModel()
        {
            // Add is enabled only while NewAisle has non-whitespace text, Remove only while an
            // aisle is selected; the setters of those two properties raise CanExecuteChanged so
            // the buttons follow.
            this.AddAisleCommand = new DelegateCommand(this.OnAddAisleCommand, () => !string.IsNullOrWhiteSpace(this.NewAisle));
            this.RemoveAisleCommand = new DelegateCommand(this.OnRemoveAisleCommand, () => this.SelectedAisle != null);
            // Both counts start at 1, so step 3 can be passed without edits; InitModel replaces
            // them with the stored maxima when cells exist.
            this.Step = 1;
            this.BayCount = 1;
            this.HeightCount = 1;
            // Both collections must exist before InitModel adds aisles or GenerateCells runs.
            this.Aisles = new ObservableCollection<AisleClass>();
            this.Cells = new ObservableCollection<WarehouseCell>();
        }

        public DelegateCommand AddAisleCommand { get; private set; }

        public DelegateCommand RemoveAisleCommand { get; private set; }

        public int Step
        {
            get { return this.step; }
            set
            {
                if (this.step != value)
                {
                    this.step = value;
                    this.OnPropertyChanged("Step");
                }
            }
        }

        public string NewAisle
        {
            get { return this.newAisle; }
            set
            {
                if (this.newAisle != value)
                {
                    this.newAisle = value;
                    this.OnPropertyChanged("NewAisle");
                    this.AddAisleCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public AisleClass SelectedAisle
        {
            get { return this.selectedAisle; }
            set
            {
                // object.Equals copes with null on either side, so clearing the selection is also
                // detected.
                if (!object.Equals(this.selectedAisle, value))
                {
                    this.selectedAisle = value;
                    this.OnPropertyChanged("SelectedAisle");
                    this.RemoveAisleCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public int BayCount
        {
            get { return this.bayCount; }
            set
            {
                if (this.bayCount != value)
                {
                    this.bayCount = value;
                    this.OnPropertyChanged("BayCount");
                }
            }
        }

        public int HeightCount
        {
            get { return this.heightCount; }
            set
            {
                if (this.heightCount != value)
                {
                    this.heightCount = value;
                    this.OnPropertyChanged("HeightCount");
                }
            }
        }

        public ObservableCollection<AisleClass> Aisles
        {
            get { return this.aisles; }
            set
            {
                if (!object.Equals(this.aisles, value))
                {
                    this.aisles = value;
                    this.OnPropertyChanged("Aisles");
                }
            }
        }

        /// <summary>
        /// The stored cells followed by the new ones that step 4 will add.
        /// </summary>
        public ObservableCollection<WarehouseCell> Cells
        {
            get { return this.cells; }
            set
            {
                if (!object.Equals(this.cells, value))
                {
                    this.cells = value;
                    this.OnPropertyChanged("Cells");
                }
            }
        }

        public override void InitModel()
        {
            this.DialogResult = false;
            if (this.DataAction == DataAction.New)
            {
                // The empty Cells collection lets GenerateCells copy from it and SaveChanges add
                // to it for a new warehouse.
                this.EditObject = new Data.Models.Warehouse { Cells = new ObservableCollection<WarehouseCell>() };
                return;
            }

            // Load with Include brings the warehouse and its cells into the context's Local view,
            // where Single picks it; Single throws if no row has that id.
            this.DbContext.Warehouse.Include(x => x.Cells).Where(x => x.Id == this.EditObjectId).Load();
            this.EditObject = this.DbContext.Warehouse.Local.Single(x => x.Id == this.EditObjectId);
            // Distinct aisle names in sorted order: cells in aisles B, A, A give the list A, B.
            foreach (var aisle in this.EditObject.Cells.Select(x => x.Aisle).Distinct().OrderBy(x => x))
            {
                this.Aisles.Add(new AisleClass { Aisle = aisle });
            }

            // Max throws on an empty sequence, so a warehouse without cells keeps both counts at
            // 1. Stored cells A-1-1 and A-3-2 give BayCount 3 and HeightCount 2, and GenerateCells
            // then adds the four missing combinations.
            if (this.EditObject.Cells.Any())
            {
                this.BayCount = this.EditObject.Cells.Max(x => x.Bay);
                this.HeightCount = this.EditObject.Cells.Max(x => x.Height);
            }

            // Filled here so that a delete, which opens on step 4, shows the stored cells.
            this.GenerateCells();
            if (this.DataAction == DataAction.Delete)
            {
                this.Step = 4;
            }
        }

        /// <summary>
        /// Step 1 needs a name, step 2 at least one aisle, step 3 at least one bay and one height.
        /// </summary>
        public bool CanProceedNextStep()
        {
            switch (this.Step)
            {
                case 1:
                    // Needs EditObject, so InitModel must have run.
                    return !string.IsNullOrWhiteSpace(this.EditObject.Name);
                case 2:
                    return this.Aisles.Any();
                case 3:
                    return this.BayCount > 0 && this.HeightCount > 0;
                default:
                    return true;
            }
        }

        public void OnNextCommand()
        {
            if (this.Step == 3)
            {
                // Rebuilt on every pass out of step 3, so going back, changing aisles or counts
                // and moving on again replaces the earlier generated cells.
                this.GenerateCells();
            }

            if (this.Step < 4)
            {
                this.Step++;
                return;
            }

            this.SaveChanges();
        }

        public void OnPreviousCommand()
        {
            // A delete stays on the summary step.
            if (this.Step > 1 && this.DataAction != DataAction.Delete)
            {
                this.Step--;
            }
        }

        public override void SaveChanges()
        {
            // Cells are removed explicitly before their warehouse.
            if (this.DataAction == DataAction.Delete)
            {
                this.DbContext.WarehouseCell.RemoveRange(this.EditObject.Cells);
                this.DbContext.Warehouse.Remove(this.EditObject);
            }
            else
            {
                // Stored cells are the same objects GenerateCells copied from EditObject.Cells, so
                // only the newly generated ones are added.
                foreach (var cell in this.Cells.Where(x => !this.EditObject.Cells.Contains(x)))
                {
                    this.EditObject.Cells.Add(cell);
                }

                if (this.DataAction == DataAction.New)
                {
                    // An edited warehouse was loaded through this context and is already tracked;
                    // only a new one has to be added.
                    this.DbContext.Warehouse.Add(this.EditObject);
                }
            }

            base.SaveChanges();
        }

        /// <summary>
        /// Every aisle gets bays 1..BayCount with heights 1..HeightCount; cells already stored are
        /// kept and not repeated. For example aisles A and B with 2 bays and 3 heights give 12
        /// cells, A-1-1 to B-2-3.
        /// </summary>
        private void GenerateCells()
        {
            // Starting from the stored cells means none is ever dropped: removing an aisle or
            // lowering a count only stops new cells from being made.
            var result = new ObservableCollection<WarehouseCell>(this.EditObject.Cells);
            foreach (var aisle in this.Aisles)
            {
                for (int bay = 1; bay <= this.BayCount; bay++)
                {
                    for (int height = 1; height <= this.HeightCount; height++)
                    {
                        // Skips combinations already present: with stored A-1-1, aisle A, one bay
                        // and two heights, only A-1-2 is added.
                        if (!result.Any(x => x.Aisle == aisle.Aisle && x.Bay == bay && x.Height == height))
                        {
                            result.Add(new WarehouseCell { WarehouseId = this.EditObject.Id, Aisle = aisle.Aisle, Bay = bay, Height = height });
                        }
                    }
                }
            }

            // A new sorted collection goes through the Cells setter, so the change is raised.
            this.Cells = new ObservableCollection<WarehouseCell>(result.OrderBy(x => x.Aisle).ThenBy(x => x.Bay).ThenBy(x => x.Height));
        }

        private void OnAddAisleCommand()
        {
            // Compared after trimming and case-sensitively: " A " matches "A", but "a" is added as
            // a separate aisle.
            if (!this.Aisles.Any(x => x.Aisle == this.NewAisle.Trim()))
            {
                this.Aisles.Add(new AisleClass { Aisle = this.NewAisle.Trim() });
            }

            // Clearing the text also disables the add command through the NewAisle setter.
            this.NewAisle = null;
        }

        private void OnRemoveAisleCommand()
        {
            this.Aisles.Remove(this.SelectedAisle);
        }
    }
}
