/*
 * Trailer variant of the vehicle form view model, created anew for each MEF import. InitModel
 * extends the base setup with a settings command, a localized header, a trailer flag and the VAT
 * rates.
 */
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using System.Data.Entity;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class TrailerFormViewModel : VehicleFormViewModelBase
    {
        private bool _topSecret;

        //***** Constructor *****************************************************************
        public TrailerFormViewModel()
        {                 
        }

        //***** Public Properties  **********************************************************

        public bool TopSecret
        {
            get { return _topSecret; }
            set
            {
                // Returning early on an unchanged value keeps PropertyChanged from firing on
                // assignments that change nothing.
                if (_topSecret == value)
                {
                    return;
                }

                _topSecret = value;
                OnPropertyChanged(() => TopSecret);
            }
        }

        //***** Class Binding Methods  **********************************************************

        //Init
        public override void InitModel()
        {
            // Base initialization runs first, before this class sets its own command, header, flag
            // and rates.
            base.InitModel();

            this.UpdateSettingsCommand = new DelegateCommand(OnUpdateSettingsCommand);            

            // Set form Title
            string title = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TrailerDetails");
            SetFormHeaderText(title, "{0}-{1}/{2} {3}/{4}");

            SetTriggerTexts();

            //This is a trailer
            this.IsTrailer = true;

            //Load VatRates
            DbContext.VatRate.Load(); //this is needed
            // Local exposes only entities the context already tracks, so the Load call above is
            // what fills it; without that call, VatRates would be empty.
            this.VatRates = DbContext.VatRate.Local;
        }

        //UpdateSettingsCommand
        private void OnUpdateSettingsCommand()
        {
            base.OnUpdateSettingsCommand(true);
        }

    }
}
