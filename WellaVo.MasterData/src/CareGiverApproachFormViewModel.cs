/*
 * Edits a company's approach settings (km allowance and VAT rate) as dated periods or, in
 * read-only mode, pages through the company's past periods. InitModel takes the company id from
 * Parameters[0] and loads VAT rates. It then either binds the edit object or builds a history
 * sorted by FromDate, with previous/next commands that move Position and CurrentRecord together.
 * KmAllowance and VatRateId read through CurrentRecord, and the IDataErrorInfo indexer and
 * IsModelValid share one rule: a positive allowance needs a VAT rate. SaveChanges starts a new
 * period today and closes the company's open period the day before.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class CareGiverApproachFormViewModel : FormViewModelBase<CompanyApproach>, IDataErrorInfo
    {
        /// <summary>
        /// The company's approach records, oldest first by FromDate; filled only in read-only mode
        /// and indexed by Position.
        /// </summary>
        private List<CompanyApproach> companyApproachHistory;
        private int position;
        private CompanyApproach currentRecord;
        private ICommand prevRecordCommand;
        private ICommand nextRecordCommand;
        private ObservableCollection<VatRate> vatRates;

        /// <summary>
        /// Record the form shows: the edit object when editing, otherwise the history entry at
        /// Position; it stays null for an empty history, which the proxy getters tolerate through
        /// the null-conditional.
        /// </summary>
        public CompanyApproach CurrentRecord
        {
            get => currentRecord;
            private set
            {
                if (Equals(currentRecord, value))
                    return;
                currentRecord = value;
                OnPropertyChanged("KmAllowance");
                OnPropertyChanged("Item");
                OnPropertyChanged("VatRateId");
                OnPropertyChanged("CurrentRecord");
            }
        }

        public ICommand PrevRecordCommand
        {
            get => prevRecordCommand;
            set
            {
                if (Equals(prevRecordCommand, value))
                    return;
                prevRecordCommand = value;
                OnPropertyChanged("PrevRecordCommand");
            }
        }

        public ICommand NextRecordCommand
        {
            get => nextRecordCommand;
            set
            {
                if (Equals(nextRecordCommand, value))
                    return;
                nextRecordCommand = value;
                OnPropertyChanged("NextRecordCommand");
            }
        }

        public int Position
        {
            get => position;
            set
            {
                if (position == value)
                    return;
                // The casts need both commands to exist as DelegateCommand, so Position may only
                // be set after InitModel creates them; re-raising CanExecute greys out the buttons
                // at either end.
                SetProperty(ref position, value, "Position");
                ((DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        public decimal? KmAllowance
        {
            get => CurrentRecord?.KmAllowance;
            set
            {
                if (KmAllowance == value)
                    return;
                // The setters write into CurrentRecord, so a record must be present.
                CurrentRecord.KmAllowance = value;
                OnPropertyChanged<decimal?>(() => KmAllowance);
                // The VAT rate error depends on both fields, so changing one re-announces the
                // other and Item, which makes the view re-query the IDataErrorInfo indexer.
                OnPropertyChanged<int?>(() => VatRateId);
                OnPropertyChanged("Item");
                OnPropertyChanged("KmAllowance");
            }
        }

        public int? VatRateId
        {
            get => CurrentRecord?.VatRateId;
            set
            {
                if (VatRateId == value)
                    return;
                CurrentRecord.VatRateId = value;
                OnPropertyChanged<int?>(() => VatRateId);
                OnPropertyChanged<decimal?>(() => KmAllowance);
                OnPropertyChanged("Item");
                OnPropertyChanged("VatRateId");
            }
        }

        public ObservableCollection<VatRate> VatRates
        {
            get => vatRates;
            set
            {
                if (Equals(vatRates, value))
                    return;
                vatRates = value;
                OnPropertyChanged("VatRates");
            }
        }

        public string Error => null;

        public string this[string columnName]
        {
            get
            {
                if (columnName == "VatRateId")
                {
                    // A positive allowance needs a VAT rate id of at least 1: an allowance of 0.30
                    // with no rate shows the message, while 0 or null shows none.
                    if (KmAllowance.HasValue && KmAllowance.Value > decimal.Zero && (!VatRateId.HasValue || VatRateId.Value < 1))
                        return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ApproachVatRateMessageError");
                }

                return null;
            }
        }

        public override void InitModel()
        {
            var companyId = (int)Parameters[0];

            DbContext.VatRate.Load();
            VatRates = DbContext.VatRate.Local;

            if (!IsReadOnly)
            {
                // In edit mode the record is the edit object tied to the company; no history or
                // navigation commands are built.
                CurrentRecord = EditObject;
                CurrentRecord.CompanyId = companyId;
                return;
            }

            DbContext.CompanyApproach.Load();

            companyApproachHistory = new List<CompanyApproach>(DbContext.CompanyApproach.Local
                .Where(x => x.CompanyId == companyId)
                .OrderBy(x => x.FromDate));

            NextRecordCommand = new DelegateCommand(OnNextRecordCommand,
                () => Position < companyApproachHistory.Count - 1);
            PrevRecordCommand = new DelegateCommand(OnPrevRecordCommand, () => Position > 0);
            // Opens on the newest period; with an empty history, no record is shown.
            if (companyApproachHistory.Count == 0)
                return;
            // Starts at the last index; three periods give Position 2, so Next is disabled and
            // Prev enabled.
            Position = companyApproachHistory.Count - 1;
            CurrentRecord = companyApproachHistory[Position];
        }

        public override void SaveChanges()
        {
            // DialogResult is set before the early return, so read-only or unchanged dialogs still
            // close with true.
            DialogResult = true;

            // && binds tighter than ||, so nothing is saved in read-only mode or when an edited
            // record has no changes.
            if (IsReadOnly || DbContext.Entry(EditObject).State == EntityState.Unchanged && DataAction == DataAction.Edit)
                return;

            // The old start date is kept for the lookup below because FromDate is overwritten with
            // today.
            var startDate = EditObject.FromDate;
            EditObject.FromDate = DateTime.Today;
            EditObject.ThruDate = null;

            var list = DbContext.CompanyApproach.ToList();
            // The whole table is fetched; only when no record of this company has the old start
            // date is the edit object added as a new period.
            if (list.Find(x => x.CompanyId == EditObject.CompanyId && x.FromDate == startDate) == null)
            {
                DbContext.CompanyApproach.Add(EditObject);
                // The company's record with a null ThruDate is closed one day before today: a save
                // on day D gives the new period FromDate D and that record ThruDate D minus one.
                var companyApproach = DbContext.CompanyApproach.ToList().Find(x => x.CompanyId == EditObject.CompanyId && x.ThruDate == null);
                if (companyApproach != null)
                    companyApproach.ThruDate = DateTime.Today.AddDays(-1.0);
            }
        }

        protected override bool IsModelValid()
        {
            if (KmAllowance.HasValue && KmAllowance.Value > decimal.Zero && (!VatRateId.HasValue || VatRateId.Value < 1))
                return false;

            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

        private void OnNextRecordCommand()
        {
            // These guards mirror the commands' CanExecute checks, so Position stays between 0 and
            // Count - 1.
            if (Position >= companyApproachHistory.Count - 1)
                return;
            ++Position;
            CurrentRecord = companyApproachHistory[Position];
        }

        private void OnPrevRecordCommand()
        {
            if (Position <= 0)
                return;
            --Position;
            CurrentRecord = companyApproachHistory[Position];
        }
    }
}
