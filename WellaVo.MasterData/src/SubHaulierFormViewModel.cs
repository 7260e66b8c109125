/*
 * Edits or browses the dated versions of a company's subhaulier record in a detail form that
 * receives the company id and a currency as parameters. In read-only mode, InitModel loads that
 * company's versions ordered by FromDate and shows the newest one. The previous and next commands
 * then step Position through that list. In edit mode the edited object itself is shown. Saving
 * stamps the object with today's date. When no stored version has its old start date, it is added
 * as a new version and the company's open version is closed as of yesterday.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.DataAnnotations;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Documents;
using WellaVo.Infrastructure;
using WellaVo.Data.Models;
using System.Windows.Input;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SubHaulierFormViewModel : FormViewModelBase<Data.Models.Subhaulier>
    {
        private bool isNewObject;
        private List<Data.Models.Subhaulier> history;
        private int position;
        /// <summary>
        /// This is an index into history for the version shown. The setter refreshes both
        /// navigation commands so their enabled state follows it.
        /// </summary>
        public int Position
        {
            get { return position; }
            set
            {
                if (position == value) return;
                SetProperty(ref position, value);
                ((DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        private ICommand nextRecordCommand;
        public ICommand NextRecordCommand
        {
            get { return nextRecordCommand; }
            set
            {
                if (Equals(nextRecordCommand, value)) return;
                nextRecordCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand prevRecordCommand;
        public ICommand PrevRecordCommand
        {
            get { return prevRecordCommand; }
            set
            {
                if (Equals(prevRecordCommand, value)) return;
                prevRecordCommand = value;
                OnPropertyChanged();
            }
        }

        private Data.Models.Subhaulier subhaulier;
        public Data.Models.Subhaulier Subhaulier
        {
            get { return subhaulier; }
            set
            {
                if (Equals(subhaulier, value)) return;
                subhaulier = value;
                OnPropertyChanged();
            }
        }

        private Currency currency;
        public Currency Currency
        {
            get { return currency; }
            set
            {
                if (Equals(currency, value)) return;
                currency = value;
                OnPropertyChanged();
            }
        }

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            var param = Parameters;
            // This must be read before the next line overwrites CompanyId; a CompanyId of 0 marks
            // an object that is not yet tied to a company.
            isNewObject = EditObject.CompanyId == 0;
            // Parameters are positional: index 0 is the company id and index 1 is the currency,
            // and each is cast to that type.
            EditObject.CompanyId = (int)param[0];
            Currency = (Currency)param[1];

            if (IsReadOnly)
            {
                DbContext.Subhaulier.Load();

                // Ordering by FromDate makes index 0 the oldest version and the last index the
                // newest.
                history = DbContext.Subhaulier.Local.Where(x => x.CompanyId == EditObject.CompanyId).OrderBy(x => x.FromDate).ToList();
                NextRecordCommand = new DelegateCommand(OnNextRecordCommand, () => Position < history.Count - 1);
                PrevRecordCommand = new DelegateCommand(OnPrevRecordCommand, () => Position > 0);

                // This starts at the newest version; for example, with three versions Position is
                // 2, so Next is disabled and Prev is enabled.
                Position = history.Count -1;
                Subhaulier = history[Position];
            }
            else 
            {
                Subhaulier = EditObject;
            }

        }

        public override void SaveChanges()
        {
            DialogResult = true;  // allow detail view to be updated even when no change to the object has been made

            if ((DbContext.Entry(EditObject).State == System.Data.Entity.EntityState.Unchanged && DataAction == DataAction.Edit)
                || IsReadOnly ) // if we got the record, there is not need to update
                return;

            // The original start date is kept so an existing version can be looked up after
            // FromDate is overwritten with today.
            var dtemp = EditObject.FromDate;

            EditObject.FromDate = System.DateTime.Today;
            EditObject.ThruDate = null;
            // search if there is a record with the previous FromDate
            var result = DbContext.Subhaulier.ToList().Find(x => x.CompanyId == EditObject.CompanyId && x.FromDate == dtemp);
            if (result == null)
            {
                // The object becomes a new version only when no stored record for the company has
                // its old start date.
                DbContext.Subhaulier.Add(EditObject);

                // close the open record
                var othersubhaulier = DbContext.Subhaulier.ToList().Find(x =>
                                                                   x.CompanyId == EditObject.CompanyId && x.ThruDate == null);
                // The open version ends the day before the new one starts; a save today sets its
                // ThruDate to yesterday, so the date ranges do not overlap.
                if (othersubhaulier != null) 
                    othersubhaulier.ThruDate = System.DateTime.Today.AddDays(-1);

            }
            
        }

        /// <summary>
        /// Validation checks EditObject through the context, not the Subhaulier currently
        /// displayed.
        /// </summary>
        protected override bool IsModelValid() => DbContext.Entry(EditObject).GetValidationResult().IsValid;

        private void OnPrevRecordCommand()
        {
            // These guards repeat the CanExecute checks, so a direct call cannot move Position
            // outside history.
            if (Position <= 0) return;

            Position--;
            Subhaulier = history[Position];
        }

        private void OnNextRecordCommand()
        {
            if (Position >= history.Count -1) return;

            Position++;
            Subhaulier = history[Position];
        }

    }
}
