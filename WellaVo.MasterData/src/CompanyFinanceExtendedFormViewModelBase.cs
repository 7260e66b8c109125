/*
 * Extends the company finance form with VAT registration handling and a credit-note switch. It
 * keeps cached country code and VAT number values in step with CurrentRecord's VatRegNo1 and
 * VatRegNo2 fields. Editing either part writes it to the record and clears IsValid. SetIsValid
 * recomputes validity and blanks both parts when the record has no VAT registration. InitModel and
 * the history navigation overrides refill the cached values only after the base class has set
 * CurrentRecord, since nearly every property here dereferences it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using WellaVo.Data.Models;

namespace WellaVo.MasterData
{
    /// <summary>
    /// CustomerFinance ViewModel Base Class
    /// </summary>
    public abstract class CompanyFinanceExtendedFormViewModelBase : CompanyFinanceFormViewModelBase
    {
        #region Data Fields

        /// <summary>
        /// Backing field for IsValid; IsVatValid reads this field directly rather than going
        /// through the property.
        /// </summary>
        protected bool isValid;
        protected bool hasVatRegistration;
        protected string countryCode;
        protected string vatNumber;
        #endregion

        #region Enumerable

        private ObservableCollection<Category> creditNoteDeliveryMethods;

        /// <summary>
        /// Read once, so the combo box finds the stored method again when the form's bindings read
        /// the list anew.
        /// </summary>
        public ObservableCollection<Category> CreditNoteDeliveryMethod
        {
            get
            {
                if (this.creditNoteDeliveryMethods == null)
                {
                    this.creditNoteDeliveryMethods = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.CreditnoteDelivery);
                }

                return this.creditNoteDeliveryMethods;
            }
        }

        #endregion

        #region Properties

        public string CountryCode
        {
            get
            {
                // An empty cache falls back to the record's VatRegNo1, so after an empty string is
                // assigned, the next read returns whatever the record holds.
                if (string.IsNullOrEmpty(countryCode))
                {
                    countryCode = CurrentRecord.VatRegNo1;
                }
                return countryCode;
            }
            set
            {
                // Returns before SetProperty so an unchanged value raises no notification. The
                // record is written and validity cleared only when the value differs from
                // VatRegNo1, so refreshing the cache from the record itself leaves IsValid alone.
                if (string.Equals(countryCode, value, StringComparison.Ordinal)) return;
                SetProperty(ref countryCode, value);
                if (value != CurrentRecord.VatRegNo1)
                {
                    CurrentRecord.VatRegNo1 = value;
                    IsValid = false;
                }
            }
        }

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                if (isValid == value) return;
                SetProperty(ref isValid, value);
                // IsVatValid is computed from isValid, so it is raised together with IsValid.
                OnPropertyChanged(() => IsVatValid);
            }
        }



        public bool HasVatRegistration
        {
            get
            {
                // The getter resyncs the cached flag from CurrentRecord through the setter.
                // Reading it after a record switch can therefore run SetIsValid and raise the
                // ReadOnly and IsVatValid notifications.
                if (hasVatRegistration != CurrentRecord.HasVatRegistration)
                {
                    HasVatRegistration = CurrentRecord.HasVatRegistration;
                }

                return hasVatRegistration;
            }

            set
            {
                if (hasVatRegistration == value) return;
                SetProperty(ref hasVatRegistration, value);
                // The record is written before SetIsValid because that method reads
                // CurrentRecord.HasVatRegistration, not the cached field. Turning the flag off
                // therefore empties both VAT parts and sets IsValid to true.
                CurrentRecord.HasVatRegistration = value;
                SetIsValid();
                OnPropertyChanged(() => ReadOnly);
                OnPropertyChanged(() => IsVatValid);
            }
        }

        public string VatNumber
        {
            get
            {
                if (string.IsNullOrEmpty(vatNumber))
                {
                    vatNumber = CurrentRecord.VatRegNo2;
                }

                return vatNumber;
            }

            set
            {
                if (string.Equals(vatNumber, value, StringComparison.Ordinal)) return;
                // Unlike CountryCode, this setter updates the record and IsValid before the
                // VatNumber change notification is raised.
                if (value != CurrentRecord.VatRegNo2)
                {
                    CurrentRecord.VatRegNo2 = value;
                    IsValid = false;
                }
                SetProperty(ref vatNumber, value);
            }
        }

        /// <summary>
        /// Fields are locked when the company has no VAT registration or when the whole form is
        /// read-only, as it is for the history view.
        /// </summary>
        public bool ReadOnly => !HasVatRegistration || IsReadOnly;

        public bool EnableCreditNotes
        {
            get { return CurrentRecord.CreditNoteSystem; }
            set
            {
                if (EnableCreditNotes == value) return;
                // Turning credit notes off also drops the stored delivery method. The picker's
                // enabled state is refreshed because IsEnableCreditNoteDeliveryMethod reads
                // CreditNoteSystem.
                CurrentRecord.CreditNoteSystem = value;

                // Reset delivery method because it is no longer relevant
                if (!value)
                    CurrentRecord.CreditNoteDeliveryMethod = null;

                OnPropertyChanged(() => IsEnableCreditNoteDeliveryMethod);
                OnPropertyChanged(() => EnableCreditNotes);
                OnPropertyChanged("EnableCreditNotes");
            }
        }
        #endregion

        #region Commands

        #region Additional Functional Props

        public bool IsVatValid
        {
            get
            {
                // True without a VAT registration. With one, it is true only after SetIsValid has
                // found both parts non-blank: for example, a country and a number give true, while
                // a blank number gives false.
                return (HasVatRegistration && isValid || !HasVatRegistration);
            }
        }

        #endregion



        #endregion

        #region Additional Methods

        
        /// <summary>
        /// model Initilization
        /// </summary>
        public override void InitModel()
        {
            // Runs the base first because the base assigns CurrentRecord, which the VatNumber and
            // CountryCode setters and SetIsValid all dereference.
            base.InitModel();

            // Copying from EditObject fills both caches. SetIsValid then decides IsValid,
            // replacing any false value these setters may have set.
            VatNumber = EditObject.VatRegNo2;
            CountryCode = EditObject.VatRegNo1;
            SetIsValid();
        }

        /// <summary>
        /// current record is set to next record
        /// Then vatnumber ,countrycode,hasvatregisteration
        /// </summary>
        protected override void OnNextRecordCommand()
        {
            base.OnNextRecordCommand();
            // The caches refill from the record only when they are empty, so without this refresh
            // the previous version's VAT values would stay on screen.
            SetHistoryVatNo();
        }

        /// <summary>
        /// current record is set to prev record
        /// Then vatnumber ,countrycode,hasvatregisteration
        /// </summary>
        protected override void OnPrevRecordCommand()
        {
            base.OnPrevRecordCommand();
            SetHistoryVatNo();
        }

        /// <summary>
        /// change the current record's vat numbet,countryCode,hasvatregisteration.
        /// </summary>
        private void SetHistoryVatNo()
        {
            // The values come from the record itself, so the setters find no difference and leave
            // IsValid alone. Only a changed HasVatRegistration flag triggers SetIsValid.
            VatNumber = CurrentRecord.VatRegNo2;
            CountryCode = CurrentRecord.VatRegNo1;
            HasVatRegistration = CurrentRecord.HasVatRegistration;
        }

        

        /// <summary>
        /// To clear the country code and vatnumber without vat registration, else check that both are set
        /// </summary>
        private void SetIsValid()
        {
            // Reads CurrentRecord, so in history mode the check uses the displayed record's
            // flag.
            if (!CurrentRecord.HasVatRegistration)
            {
                // Assigning through the properties also updates the caches, and both VatRegNo
                // fields end up empty. The setters may mark IsValid false, which the assignment
                // below sets back to true.
                CurrentRecord.VatRegNo1 = VatNumber = string.Empty;
                CurrentRecord.VatRegNo2 = CountryCode = string.Empty;

                IsValid = true;
                return;
            }
            // With a registration, validity only requires both parts to be non-blank; no format
            // check is made here.
            IsValid = !string.IsNullOrWhiteSpace(VatNumber) && !string.IsNullOrWhiteSpace(CountryCode);
        }
        #endregion
    }
}
