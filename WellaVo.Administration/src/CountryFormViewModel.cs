/*
 * Form view model for countries: it loads every stored country into the context and binds its
 * Local view through a collection property named Country.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CountryFormViewModel : FormViewModelBase<Country>
    {
        private ObservableCollection<Country> countries;

        public ObservableCollection<Country> Country
        {
            get { return this.countries; }
            set
            {
                if (Equals(this.countries, value))
                {
                    return;
                }
                this.countries = value;
                this.OnPropertyChanged(() => this.Country);
            }
        }

        public override void InitModel()
        {
            // Loading fills Local, so the assigned collection holds all stored countries plus any
            // added in this context.
            this.DbContext.Country.Load();
            Country = this.DbContext.Country.Local;
        }
    }
}
