/*
 * Edits a company bank account in a dialog and keeps the main flag on only one of the company's
 * locally tracked accounts. InitModel reads the Company from Parameters[0] and remembers its
 * current main account. It then either creates a new account or, when none was passed, loads the
 * account by EditObjectId within that company. SaveChanges clears the main flag on the previous
 * main account when this one is main, then stages the add or remove.
 */
using System.Linq;
using System.ComponentModel.Composition;
using System.Data.Entity;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanyBankAccountFormViewModel : FormViewModelBase<CompanyBankAccount>
    {
        private CompanyBankAccount mainBankAccount;

        #region Overriden methods

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;

            var company = (Company)Parameters[0];

            // Only looks at DbContext.CompanyBankAccount.Local, so accounts that were never loaded
            // are not seen. SingleOrDefault throws if more than one tracked account of the company
            // is main.
            mainBankAccount = DbContext.CompanyBankAccount.Local.SingleOrDefault(x => x.CompanyId == company.Id && x.IsMain);
            if (DataAction == DataAction.Create)
            {
                EditObject = new CompanyBankAccount { CompanyId = company.Id, Company = company };
            }
            else
            {
                if (EditObject == null)
                {
                    // Filters on the company as well, so an id that belongs to another company
                    // yields null.
                    EditObject = DbContext.CompanyBankAccount.SingleOrDefault(x => x.Id == EditObjectId && x.CompanyId == company.Id);
                }

                if (EditObject.IsMain)
                {
                    // The main flag can't be cleared on the main account itself. Another account
                    // has to be made main instead.
                    IsMainEnabled = false;
                }
            }
        }

        bool isMainEnabled = true;
        public bool IsMainEnabled
        {
            get { return isMainEnabled; }
            set
            {
                if (isMainEnabled == value)
                {
                    return;
                }
                isMainEnabled = value;
                OnPropertyChanged("IsMainEnabled");
            }
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            // If account A is main and B is saved with IsMain set, A.IsMain becomes false.
            if (mainBankAccount != null && mainBankAccount != EditObject && EditObject.IsMain)
            {
                mainBankAccount.IsMain = false;
            }

            switch (DataAction)
            {
                case DataAction.Create:
                    {
                        DbContext.CompanyBankAccount.Add(EditObject);
                        break;
                    }
                case DataAction.Delete:
                    {
                        DbContext.CompanyBankAccount.Remove(EditObject);
                        break;
                    }
            }
        }

        protected override bool IsModelValid()
        {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

        #endregion
    }
}
