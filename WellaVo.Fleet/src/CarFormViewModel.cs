/*
 * Car-specific edit form built on the shared vehicle form base. InitModel runs the base setup,
 * then sets a localized header, the trigger texts, marks the vehicle as not a trailer and wires
 * the settings command. For anything but an add, it reads the plate number from the form
 * parameters. It then loads the trailers that may be linked to this car. VatRates re-queries the
 * open-ended VAT rates on every read.
 */
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.Linq;
using ComponentModel = System.ComponentModel.Composition;
using WellaVo.Data.Models;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Collections.ObjectModel;
using System.Windows;
using WPFLocalizeExtension.Providers;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    [ComponentModel.Export]
    [ComponentModel.PartCreationPolicy(ComponentModel.CreationPolicy.NonShared)]

    public class CarFormViewModel : VehicleFormViewModelBase
    {
        // Constructors
        public CarFormViewModel()
        {
        }

        // Properties

        public override ObservableCollection<VatRate> VatRates
        {
            get
            {
                // Each read loads the rates with no ThruDate into the context's local cache; Local
                // is the tracked observable collection, so bindings see later changes to it.
                DbContext.VatRate.Where(x => x.ThruDate == null).Load();
                return DbContext.VatRate.Local;
            }
        }

        // Methods

        public override void InitModel()
        {
            base.InitModel();
            
            var loc = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CarDetails");
            SetFormHeaderText(loc, "{0}-{1}/{2} {3}/{4}");

            SetTriggerTexts();
            IsTrailer = false;
            UpdateSettingsCommand = new DelegateCommand(OnUpdateSettingsCommand);

            if (DataAction != DataAction.add)
            {
                // Parameters must be an object array whose second element is the plate number,
                // which is how the car pane opens edit and delete; an add gets only the category,
                // so the cast is skipped.
                PlateNumber = (string)((object[])Parameters)[1];
            }

            // Keeps active trailers that are unattached, plus the trailer already linked in
            // Setting.TrailerId, so the current link still appears in the list.
            DbContext.TrailersWithoutLink.Where(x => (!x.IsAttached || x.Id == Setting.TrailerId) && x.IsActive).Load();
            Trailers = DbContext.TrailersWithoutLink.Local;

        }

        private void OnUpdateSettingsCommand()
        {            
            base.OnUpdateSettingsCommand(false);
        }
    }
}
