/*
 * Backs the dialog that adds, edits or deletes one vehicle insurance policy of a given category.
 * InitModel must run first: it copies the policy's dates into nullable mirror fields, picks the
 * header from the category passed as the first parameter, and on Add fills in the insurer. The
 * FromDate and ThruDate setters push a date into the edited policy only when the from date stays
 * strictly before the thru date; otherwise they restore the prior value. SaveChanges adds or
 * removes the policy in the shared DbContext, and IsModelValid checks the entity's own validation
 * rules plus the date order.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Windows;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class VehicleInsuranceEditFormViewModel : FormViewModelBase<VehicleInsurance>, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Nullable mirrors of EditObject's dates, so the view can hold an empty value that the
        /// indexer reports as required; only accepted values are copied to EditObject.
        /// </summary>
        private DateTime? fromDate;
        private DateTime? thruDate;
        private string headerText;

        public string Error
        {
            // There is no object-level error; every message comes per property from the indexer.
            get { return null; }
        }
        /// <summary>
        /// Returns the localized "Required" text when FromDate or ThruDate is null, and null (no
        /// error) for any other column or a null column name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName != null)
                {
                    switch (columnName)
                    {
                        case "FromDate":
                            if (!FromDate.HasValue)
                            {
                                return ResourceService.GetTextResource("Required");
                            }
                            break;

                        case "ThruDate":
                            if (!ThruDate.HasValue)
                            {
                                return ResourceService.GetTextResource("Required");
                            }
                            break;
                    }
                }
                return null;
            }
        }
        public string HeaderText
        {
            get { return headerText; }
            set
            {
                if (String.Equals(headerText, value, StringComparison.Ordinal))
                {
                    return;
                }
                headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }


        private Company selectedItem;
        public Company SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }
                selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        private Currency currency;
        public Currency Currency
        {
            get { return currency; }
            set
            {
                if (Equals(currency, value))
                {
                    return;
                }
                currency = value;
                OnPropertyChanged("Currency");
            }
        }

        public DateTime? FromDate
        {
            get { return fromDate; }
            set
            {
                if (fromDate.Equals(value))
                {
                    return;
                }
                // Kept so a rejected value can be restored. Example: with fromDate 1 March and
                // thruDate 10 March, setting 12 March first stores and announces 12 March, then 12
                // >= 10 queues the restore of 1 March.
                DateTime? bufferDate = this.fromDate;
                this.SetProperty(ref this.fromDate, value,"FromDate");
                // A null thruDate makes the lifted comparison false, so any non-null date is
                // accepted then. The restore is queued on the dispatcher, so it runs as a separate
                // change after this setter returns.
                if (!value.HasValue || value >= thruDate)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        this.SetProperty(ref this.fromDate, bufferDate, "FromDate");
                    }));
                }
                else
                {
                    // Only a non-null value that keeps from before thru reaches the entity, so
                    // this setter never writes a null or out-of-order date to EditObject.
                    EditObject.FromDate = (DateTime)fromDate;
                }

                OnPropertyChanged("Item");
            }
        }

        public DateTime? ThruDate
        {
            get { return thruDate; }
            set
            {
                if (thruDate.Equals(value))
                {
                    return;
                }
                DateTime? bufferDate = this.thruDate;
                this.SetProperty(ref this.thruDate, value,"ThruDate");
                // Same rule as FromDate: the thru date must be strictly after fromDate, so a value
                // equal to fromDate is also rejected and the previous one restored.
                if (!value.HasValue || value <= fromDate)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        this.SetProperty(ref this.thruDate, bufferDate, "ThruDate");
                    }));
                }
                else
                {
                    EditObject.ThruDate = (DateTime)thruDate;
                }
                OnPropertyChanged("Item");
            }
        }

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // The first parameter must be a Category whose No maps onto VehicleInsuranceTypeEnum;
            // a null or non-Category parameter throws here.
            var insuranceType = (VehicleInsuranceTypeEnum) ((Category) Parameters[0]).No;

            Currency = DbContext.GetMasterCompanyCurrency();

            // Assigned to the fields, not the properties, so the entity's stored dates are taken
            // as they are, without the order check or the queued restore.
            thruDate = EditObject.ThruDate;
            fromDate = EditObject.FromDate;
            if (DataAction == DataAction.Add)
            {
                // A new policy defaults to the current company as insurer, with the key set
                // alongside the navigation property.
                EditObject.Insurer = DbContext.GetCurrentCompany();
                EditObject.InsurerId = EditObject.Insurer.Id;
            }

            // A type outside these three leaves HeaderText unchanged.
            switch (insuranceType)
            {
                case VehicleInsuranceTypeEnum.Casco:
                    HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CascoPolicy");
                    break;
                case VehicleInsuranceTypeEnum.CMR:
                    HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CmrPolicy");
                    break;
                case VehicleInsuranceTypeEnum.TPL:
                    HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TplPolicy");
                    break;
            }
          
        }


        protected override bool IsModelValid()
        {
            // Checks the entity rather than the mirror fields, so a date rejected by the setters
            // never counts; equal dates fail the strict comparison.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && EditObject.FromDate < EditObject.ThruDate;
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            // Update needs no call because the policy being edited came from the context's local
            // set; Delete removes the same instance handed in by the list form.
            switch (DataAction)
            {
                case DataAction.Add:
                    DbContext.VehicleInsurance.Add(EditObject);
                    break;

                case DataAction.Update:
                    break;

                case DataAction.Delete:
                    DbContext.VehicleInsurance.Remove(EditObject);
                    break;
            }
        }
    }
}
