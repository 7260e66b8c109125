/*
 * Edits a CMR policy of the company given in Parameters[0]. It works on FromDate and ExpireDate
 * copies whose setters rerun ValidateDates to update two validity flags, and IsModelValid is
 * simply both flags together. SaveChanges copies the dates back to the entity, then adds it for
 * New or removes it for Delete.
 */
using System;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class CmrPolicyFormViewModel : FormViewModelBase<CmrPolicy>
    {
        /// <summary>
        /// Editable copies of the entity's dates; they reach EditObject only in SaveChanges.
        /// </summary>
        private DateTime? fromDate;
        private DateTime? expireDate;
        private bool isFromDateValid;
        private bool isExpireDateValid;

        public DateTime? FromDate
        {
            get => fromDate;
            set
            {
                if (fromDate == value) return;
                fromDate = value;
                OnPropertyChanged("FromDate");
                ValidateDates();
            }
        }

        public DateTime? ExpireDate
        {
            get => expireDate;
            set
            {
                if (expireDate == value) return;
                expireDate = value;
                OnPropertyChanged("ExpireDate");
                ValidateDates();
            }
        }

        public bool IsFromDateValid
        {
            get => isFromDateValid;
            set
            {
                if (isFromDateValid == value) return;
                isFromDateValid = value;
                OnPropertyChanged("IsFromDateValid");
            }
        }

        public bool IsExpireDateValid
        {
            get => isExpireDateValid;
            set
            {
                if (isExpireDateValid == value) return;
                isExpireDateValid = value;
                OnPropertyChanged("IsExpireDateValid");
            }
        }

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // Both flags are recomputed when FromDate and ExpireDate are assigned at the end of
            // InitModel.
            IsFromDateValid = IsModelValid();

            // New policies start now; other actions use the EditObject passed in.
            if (DataAction == DataAction.New)
                EditObject = new CmrPolicy { FromDate = DateTime.Now };
            // Parameters[0] must be the company id boxed as int; it is written even when editing
            // or deleting.
            EditObject.CompanyId = (int)Parameters[0];

            FromDate = EditObject.FromDate;
            ExpireDate = EditObject.ExpireDate;
        }

        public override void SaveChanges()
        {
            // Needs FromDate to have a value, the case ValidateDates flags as invalid.
            EditObject.FromDate = FromDate.Value;
            EditObject.ExpireDate = ExpireDate;

            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.CmrPolicy.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.CmrPolicy.Remove(EditObject);
                    break;
                // Other actions neither add nor remove; only the dates written above change.
                default:
                    break;
            }
            DialogResult = true;
        }
        protected override bool IsModelValid()
        {
            return IsFromDateValid && IsExpireDateValid;
        }

        private void ValidateDates()
        {
            // Without a FromDate only that field is flagged, whatever ExpireDate holds.
            if (!FromDate.HasValue)
            {
                IsFromDateValid = false;
                IsExpireDateValid = true;
                return;
            }

            // The lifted comparison with a null ExpireDate is false, so an open-ended policy is
            // valid; a FromDate one day after ExpireDate flags both fields, while equal dates
            // pass.
            if (FromDate.HasValue & FromDate > ExpireDate)
            {
                IsFromDateValid = false;
                IsExpireDateValid = false;
            }
            else
            {
                IsFromDateValid = true;
                IsExpireDateValid = true;
            }
        }
    }
}
