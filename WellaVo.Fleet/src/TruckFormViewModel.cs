/*
 * Sets up the truck detail form. InitModel runs the base setup first, then builds the
 * update-settings command, sets the localized header and trigger texts, and marks the vehicle as
 * not a trailer. It then fills the trailer and VAT-rate choices from the context's local caches.
 * The update-settings command hands off to the base handler with false.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    /// <summary>
    /// NonShared gives each opened form its own instance.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class TruckFormViewModel : VehicleFormViewModelBase
    {
        public TruckFormViewModel()
        {
        }

        private bool topSecret;
        public bool TopSecret
        {
            get
            {
                return topSecret;
            }
            set
            {
                if (topSecret == value)
                    return;
                topSecret = value;
                OnPropertyChanged(nameof(TopSecret));
            }
        }

        public override void InitModel()
        {
            base.InitModel();

            UpdateSettingsCommand = new DelegateCommand(OnUpdateSettingsCommand);
            var caption = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TruckDetails");
            SetFormHeaderText(caption, "{0}-{1}/{2} {3}/{4}");
            SetTriggerTexts();
            IsTrailer = false;
            // Only active trailers are loaded, and only those that are unattached or are the one
            // this truck's Setting already links, so the current link stays selectable.
            DbContext.TrailersWithoutLink.Where(x => (!x.IsAttached || x.Id == Setting.TrailerId) && x.IsActive).Load();
            Trailers = DbContext.TrailersWithoutLink.Local;
            // Only VAT rates with no end date are offered.
            DbContext.VatRate.Where(x => x.ThruDate == null).Load();
            VatRates = DbContext.VatRate.Local;
        }

        private void OnUpdateSettingsCommand()
        {
            base.OnUpdateSettingsCommand(false);
        }
    }
}
