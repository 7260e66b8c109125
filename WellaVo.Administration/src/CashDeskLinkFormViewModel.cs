/*
 * Backs a dialog for the link record of one cash-desk device, whose id is the first entry of
 * Parameters. In edit mode it works on EditObject and, on save, turns it into a new link starting
 * today while closing the device's previously open link the day before. In read-only mode it loads
 * that device's links ordered by FromDate and lets the user step through them with previous and
 * next commands, with Position indexing the history list. InitModel must run before the commands
 * or Position are used, because the navigation commands are only created there.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
    /// <summary>
    /// The non-shared export gives each dialog its own instance, with its own history and position.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CashDeskLinkFormViewModel : FormViewModelBase<CashDeskLink>
    {
        /// <summary>
        /// Links of the device, oldest FromDate first; only filled by InitModel in read-only mode.
        /// </summary>
        private ObservableCollection<CashDeskLink> history;
        /// <summary>
        /// Index into history of the link being shown; -1 when history is empty.
        /// </summary>
        private Int32 position;
        private CashDeskLink cashDeskLink;
        private ICommand prevRecordCommand;
        private ICommand nextRecordCommand;

        public ObservableCollection<VehicleDetail> PlateNumbers
        {
            get
            {
                // Each read queries the database again for vehicle details that have a plate
                // number, then returns the context's Local view, which holds every tracked
                // VehicleDetail and not only the ones just loaded.
                this.DbContext.VehicleDetail.Where(x => x.PlateNumberId.HasValue).Load();
                return this.DbContext.VehicleDetail.Local;
            }
        }

        public CashDeskLink CashDeskLink
        {
            get { return cashDeskLink; }
            set
            {
                if (Equals(cashDeskLink, value))
                {
                    return;
                }
                cashDeskLink = value;
                OnPropertyChanged(() => CashDeskLink);
            }
        }

        public ICommand PrevRecordCommand
        {
            get { return this.prevRecordCommand; }
            set
            {
                if (Equals(this.prevRecordCommand, value))
                {
                    return;
                }
                this.prevRecordCommand = value;
                OnPropertyChanged(() => this.PrevRecordCommand);
            }
        }

        public ICommand NextRecordCommand
        {
            get { return this.nextRecordCommand; }
            set
            {
                if (Equals(this.nextRecordCommand, value))
                {
                    return;
                }
                this.nextRecordCommand = value;
                OnPropertyChanged(() => this.NextRecordCommand);
            }
        }

        public Int32 Position
        {
            get { return this.position; }
            set
            {
                if (this.position == value)
                {
                    return;
                }
                // The setter re-evaluates both navigation commands and casts them to
                // DelegateCommand, so it needs both commands to exist already, which holds once
                // InitModel's read-only branch has created them.
                this.position = value;
                this.OnPropertyChanged(() => this.Position);
                ((DelegateCommand) this.PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand) this.NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        public override void SaveChanges()
        {
            // DialogResult is set to true before any update, even in read-only mode, so the dialog
            // reports success whether or not anything was written.
            this.DialogResult = true;
            if (!this.IsReadOnly)
            {
                this.UpdateCashDeskLink();
            }
        }

        public override void InitModel()
        {
            this.IsDetail = true;
            DialogResult = false;

            // Parameters[0] must hold the device id as a boxed int, or the cast throws.
            var deviceId = (int) this.Parameters[0];

            if (!this.IsReadOnly)
            {
                // Editing works directly on EditObject, so changes made in the form land on that
                // entity.
                this.CashDeskLink = this.EditObject;
            }
            else
            {
                // Loading first makes the device's stored links tracked; Local is filtered again
                // because it may also hold links of other devices.
                this.DbContext.CashDeskLink.Where(x => x.CashDeskDeviceId == deviceId).Load();

                history = new ObservableCollection<CashDeskLink>(this.DbContext.CashDeskLink.Local
                    .Where(x => x.CashDeskDeviceId == deviceId).OrderBy(x => x.FromDate));

                // The commands are created before Position is set below, because the Position
                // setter raises CanExecuteChanged on them.
                this.PrevRecordCommand = new DelegateCommand(this.OnPrevRecordCommand, this.CanPrevRecordCommand);
                this.NextRecordCommand = new DelegateCommand(this.OnNextRecordCommand, this.CanNextRecordCommand);

                // Browsing starts at the newest link. An empty history makes the index -1 and no
                // link is shown.
                this.Position = history.Count - 1;
                if (this.Position >= 0)
                {
                    this.CashDeskLink = history[this.Position];
                }
            }
        }

        protected void UpdateCashDeskLink()
        {
            // An unchanged entity in Edit mode has nothing to save, so no new link is produced.
            if (this.DbContext.Entry(this.EditObject).State == EntityState.Unchanged
                && this.DataAction == DataAction.Edit)
            {
                return;
            }

            // Keeps the start date the object had before it is moved to today, to look up an
            // existing link below.
            var localDate = this.EditObject.FromDate;
            this.EditObject.FromDate = DateTime.Today;
            this.EditObject.ThruDate = null;
            this.EditObject.CashDeskDeviceId = (int) this.Parameters[0];

            // ToList reads the links from the database, and Find looks for one of this device
            // starting on the original date; if one is found, nothing is added and only the field
            // changes above remain on EditObject.
            var result = this.DbContext.CashDeskLink.ToList().Find(
                x => x.CashDeskDeviceId == this.EditObject.CashDeskDeviceId && x.FromDate == localDate);
            if (result == null)
            {
                this.DbContext.CashDeskLink.Add(this.EditObject);
                // Example: an open link from an earlier day with ThruDate null gets ThruDate set
                // to yesterday, so it ends the day before the new link begins today.
                var openLink = this.DbContext.CashDeskLink.ToList().Find(x =>
                        x.CashDeskDeviceId == this.EditObject.CashDeskDeviceId
                        && x.ThruDate == null);
                if (openLink != null)
                {
                    openLink.ThruDate = DateTime.Today.AddDays(-1);
                }
            }
        }

        protected override bool IsModelValid()
        {
            // Validity comes from Entity Framework's validation of the tracked EditObject.
            return this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid;
        }

        /// <summary>
        /// False at index 0 and also at -1 for an empty history.
        /// </summary>
        private Boolean CanPrevRecordCommand() { return this.Position > 0; }

        private void OnNextRecordCommand()
        {
            // The guard repeats the CanExecute check, so a direct call cannot step past the newest
            // link.
            if (Position < history.Count - 1)
            {
                this.Position++;
                this.CashDeskLink = this.history[this.Position];
            }
        }

        /// <summary>
        /// With 3 links, Next is enabled at positions 0 and 1 and disabled at 2; with none, -1 &lt;
        /// -1 is false.
        /// </summary>
        private Boolean CanNextRecordCommand(){ return this.Position < history.Count - 1; }

        private void OnPrevRecordCommand()
        {
            if (Position > 0)
            {
                this.Position--;
                this.CashDeskLink = this.history[this.Position];
            }
        }

    }
}
