/*
 * Edits one cash desk together with its current device link, the link whose ThruDate is empty. For
 * a new desk, InitModel builds the desk and a link starting today, and SaveChanges adds both plus
 * a location that points at the desk. Otherwise the existing desk and its open link are loaded,
 * and Delete removes the desk. The link dialogs are opened through FormController with this form's
 * DbContext and the desk Id.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CashDeskFormViewModel : FormViewModelBase<CashDesk>
    {
        private bool enableHistoryButton;
        private DelegateCommand updateDeviceLinkCommand;
        private DelegateCommand displayDeviceLinkHistory;
        private CashDeskLink cashDeskLink;

        public CashDeskFormViewModel()
        {
            UpdateDeviceLinkCommand = new DelegateCommand(OnUpdateDeviceLinkCommand);
            // History can run only while EnableHistoryButton is true. Its setter raises
            // CanExecuteChanged so the button follows the flag.
            DisplayDeviceLinkHistory = new DelegateCommand(OnDisplayDeviceLinkHistory, () => EnableHistoryButton);
        }

        public DelegateCommand UpdateDeviceLinkCommand
        {
            get { return updateDeviceLinkCommand; }
            set
            {
                if (Equals(updateDeviceLinkCommand, value))
                    return;
                updateDeviceLinkCommand = value;
                OnPropertyChanged(() => UpdateDeviceLinkCommand);
            }
        }

        public DelegateCommand DisplayDeviceLinkHistory
        {
            get { return displayDeviceLinkHistory; }
            set
            {
                if (Equals(displayDeviceLinkHistory, value))
                    return;
                displayDeviceLinkHistory = value;
                OnPropertyChanged(() => DisplayDeviceLinkHistory);
            }
        }

        public bool EnableHistoryButton
        {
            get { return enableHistoryButton; }
            set
            {
                if (enableHistoryButton == value) return;
                enableHistoryButton = value;
                OnPropertyChanged(() => EnableHistoryButton);
                DisplayDeviceLinkHistory.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<VehicleDetail> PlateNumbers 
        {
            get
            {
                // Runs the query on every read and returns the context's whole Local set, so
                // vehicle details tracked from elsewhere in this context are included too.
                DbContext.VehicleDetail.Where(x => x.PlateNumberId != null).Load();
                return DbContext.VehicleDetail.Local;
            }
        }

        public CashDeskLink CashDeskLink
        {
            get { return cashDeskLink; }
            set
            {
                if (Equals(cashDeskLink, value)) return;
                cashDeskLink = value;
                OnPropertyChanged(() => CashDeskLink);
            }
        }

        public override void InitModel()
        {
            DbContext.CashDesk.Load();
            IsDetail = false;
            DialogResult = false;
            if (DataAction == DataAction.New)
            {
                EditObject = new CashDesk();
                // The new link starts today and refers to the unsaved desk both as an object and
                // by its current Id.
                CashDeskLink = new CashDeskLink
                {
                    CashDeskDevice = EditObject,
                    CashDeskDeviceId = EditObject.Id,
                    FromDate = System.DateTime.Today
                };
            }
            else
            {
                EditObject = DbContext.CashDesk.Local.SingleOrDefault(x => x.Id == EditObjectId);
                DbContext.CashDeskLink.Where(x=>x.CashDeskDeviceId == EditObject.Id && x.ThruDate==null).Load();
                // Takes the first open link, or null when the desk has none. The history button is
                // enabled only when one was loaded.
                CashDeskLink = DbContext.CashDeskLink.Local.FirstOrDefault();
                EnableHistoryButton = DbContext.CashDeskLink.Local.Count > 0;
            }
        }

        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.CashDesk.Add(EditObject);
                    DbContext.CashDeskLink.Add(CashDeskLink);
                    // A location entity pointing at the new desk is created only for new desks.
                    CashDeskLocation cashDeskLocation = new CashDeskLocation
                    {
                        DeviceId = EditObject.Id,
                        Device = EditObject
                    };
                    DbContext.CashDeskLocation.Add(cashDeskLocation);
                    break;
                case DataAction.Delete:
                    DbContext.CashDesk.Remove(EditObject);
                    break;
            }
            // Update adds nothing here, so base.SaveChanges handles it alone. It runs after every
            // action.
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // The link is validated only when the desk passes and a link exists. Example: an
            // invalid desk returns false without checking the link, and a desk with no open link
            // is judged by itself.
            var validationResults = DbContext.Entry(EditObject).GetValidationResult();
            if (validationResults.IsValid && CashDeskLink != null)
            {
                validationResults = DbContext.Entry(CashDeskLink).GetValidationResult();
            }
            return validationResults.IsValid;
        }

        private void OnUpdateDeviceLinkCommand()
        {
            // Passes the current link, which may be null when none is open, together with this
            // form's context and desk Id. The dialog result is not used.
            var dialog = new FormController<CashDeskLink, CashDeskLinkForm>(CashDeskLink, DataAction.Update,
                DbContext, EditObject.Id).ShowDialog();
        }

        private void OnDisplayDeviceLinkHistory()
        {
            var dialog = new FormController<CashDeskLink, CashDeskLinkForm>(CashDeskLink, DataAction.ReadOnly,
                DbContext, EditObject.Id).ShowDialog();
            // A true dialog result keeps the history command enabled.
            if (dialog)
            {
                EnableHistoryButton = true;
            }
        }
    }
}
