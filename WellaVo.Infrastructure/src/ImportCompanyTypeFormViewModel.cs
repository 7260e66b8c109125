/*
 * Backs a dialog for choosing the company type of an import. InitModel fills CompanyTypes with
 * four pairs of enum value and display text, and the view binds the chosen value to
 * SelectedCompanyTypes. SaveChanges hands that value back as ReturnValue and sets DialogResult to
 * true. While nothing is selected, the IDataErrorInfo indexer returns a localized required message
 * and IsModelValid returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.ResourceLoader;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so each dialog starts with its
    /// own empty selection.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImportCompanyTypeFormViewModel : FormViewModelBase<ImportCompanyTypeEnum>, System.ComponentModel.IDataErrorInfo
    {
        private ImportCompanyTypeEnum? selectedCompanyTypes;

        public ImportCompanyTypeFormViewModel()
        {
        }

        public ImportCompanyTypeEnum? SelectedCompanyTypes
        {
            get { return this.selectedCompanyTypes; }
            set
            {
                // Nullable.Equals treats two nulls as equal, so clearing an already empty
                // selection raises no notices.
                if (System.Nullable.Equals(this.selectedCompanyTypes, value ))
                {
                    return;
                }

                this.selectedCompanyTypes = value;
                // "Item" is the name of the indexer, so listeners are told the per-property error
                // text may have changed too.
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged("SelectedCompanyTypes");
            }
        }

        private List<Tuple<ImportCompanyTypeEnum, string>> _companyTypes;

        public List<Tuple<ImportCompanyTypeEnum, string>> CompanyTypes
        {
            get { return this._companyTypes; }
            set
            {
                if (object.Equals(this._companyTypes, value))
                {
                    return;
                }

                this._companyTypes = value;
                this.OnPropertyChanged("CompanyTypes");
            }
        }

        public string Error
        {
            // Always null, so only per-property errors from the indexer are reported.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(this.SelectedCompanyTypes))
                {
                    if (!this.SelectedCompanyTypes.HasValue)
                    {
                        return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Required");
                    }
                }

                return null;
            }
        }

        public override void InitModel()
        {
            // The setter raises its notice when the empty list is assigned; the items added
            // afterwards raise no notice, because List<T> does not notify.
            this.CompanyTypes = new List<Tuple<ImportCompanyTypeEnum, string>>();

            string text = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Company");
            this.CompanyTypes.Add(new Tuple<ImportCompanyTypeEnum, string>(ImportCompanyTypeEnum.Company, text));

            // CareGiver and CareRecipient texts come from the setup table resource loader, keyed
            // by the enum member name. Company and Organisation texts come from localized resource
            // strings.
            text = ResourceLoaderProvider.SetupTableResourceLoader.GetText(nameof(ImportCompanyTypeEnum.CareGiver));
            this.CompanyTypes.Add(new Tuple<ImportCompanyTypeEnum, string>(ImportCompanyTypeEnum.CareGiver, text));

            text = ResourceLoaderProvider.SetupTableResourceLoader.GetText(nameof(ImportCompanyTypeEnum.CareRecipient));
            this.CompanyTypes.Add(new Tuple<ImportCompanyTypeEnum, string>(ImportCompanyTypeEnum.CareRecipient, text));

            text = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Organisation");
            this.CompanyTypes.Add(new Tuple<ImportCompanyTypeEnum, string>(ImportCompanyTypeEnum.Organisation, text));
        }

        protected override bool IsModelValid()
        {
            return this.SelectedCompanyTypes.HasValue;
        }

        public override void SaveChanges()
        {
            this.ReturnValue = this.SelectedCompanyTypes;
            this.DialogResult = true;
        }
    }
}
