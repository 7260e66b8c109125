/*
 * Extends the company contact form view model with skill-link editing and address geocoding. The
 * add, edit and delete skill commands each open a ContactSkillForm dialog through a
 * FormController, passing the contact id, a skill id and the contact itself. Edit and delete are
 * enabled only while a skill is selected. The verify-address command builds one address string and
 * hands it to a MapAction. Its MapActionFinish event comes back to MapAction_MapActionFinish,
 * which writes the chosen result into the contact. InitModel snapshots the skill links so that
 * CancelChanges can later reload the ones the user removed.
 */
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data;

namespace WellaVo.MasterData
{
    public abstract class CompanyContactExtendedViewModelBase : CompanyContactFormViewModelBase
    {
        #region [Fields]

        /// <summary>
        /// Backing field for SelectedSkill. Derived classes can set it directly, but doing so skips
        /// the command refresh that the SelectedSkill setter performs.
        /// </summary>
        protected SkillLink selectedSkillDetail;
        /// <summary>
        /// True from the start of an address verification until the map action reports back or the
        /// input is rejected. VerifyAddressCommand can execute only while it is false.
        /// </summary>
        protected bool isBusy;
        private DelegateCommand addSkillCommand;
        private DelegateCommand updateSkillCommand;
        private DelegateCommand deleteSkillCommand;
        private DelegateCommand verifyAddressCommand;
        /// <summary>
        /// One geocoding helper serves every verification on this instance. Its finish event is
        /// subscribed once, in the constructor.
        /// </summary>
        protected MapAction mapAction = new MapAction();

        #endregion

        #region [Constructor]

        public CompanyContactExtendedViewModelBase()
        {
            AddSkillCommand = new DelegateCommand(OnAddSkillCommand);
            // Edit and delete need a selected skill. The SelectedSkill setter re-evaluates these
            // two predicates whenever the selection changes.
            UpdateSkillCommand = new DelegateCommand(OnUpdateSkillCommand, () => SelectedSkill != null);
            DeleteSkillCommand = new DelegateCommand(OnDeleteSkillCommand, () => SelectedSkill != null);
            VerifyAddressCommand = new DelegateCommand(OnVerifyAddressCommand, () => !isBusy);

            // Results of every GeocodeAddress call made through mapAction arrive through this
            // handler.
            mapAction.MapActionFinish += MapAction_MapActionFinish;
        }

        #endregion

        #region [Properties]

        public DelegateCommand AddSkillCommand
        {
            get => addSkillCommand;
            set
            {
                if (Equals(addSkillCommand, value))
                    return;

                addSkillCommand = value;
                OnPropertyChanged(nameof(AddSkillCommand));
            }
        }

        public DelegateCommand UpdateSkillCommand
        {
            get => updateSkillCommand;
            set
            {
                if (Equals(updateSkillCommand, value))
                    return;

                updateSkillCommand = value;
                OnPropertyChanged(nameof(UpdateSkillCommand));
            }
        }

        public DelegateCommand DeleteSkillCommand
        {
            get => deleteSkillCommand;
            set
            {
                if (Equals(deleteSkillCommand, value))
                    return;

                deleteSkillCommand = value;
                OnPropertyChanged(nameof(DeleteSkillCommand));
            }
        }

        public DelegateCommand VerifyAddressCommand
        {
            get { return verifyAddressCommand; }
            set
            {
                if (Equals(verifyAddressCommand, value)) return;
                verifyAddressCommand = value;
                OnPropertyChanged("VerifyAddressCommand");
            }
        }

        /// <summary>
        /// Bound to the chosen row of the skill list. An equal value returns early, so the two
        /// commands are re-queried only on a real change.
        /// </summary>
        public SkillLink SelectedSkill
        {
            get { return selectedSkillDetail; }
            set
            {
                if (Equals(selectedSkillDetail, value))
                    return;

                SetProperty(ref selectedSkillDetail, value);
                UpdateSkillCommand.RaiseCanExecuteChanged();
                DeleteSkillCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region [Methods]

        /// <summary>
        /// After the base sets up the edit object, this copies the contact's skill link collection
        /// into originalValuesContact. The new ObservableCollection holds the same SkillLink
        /// references, so CancelChanges can spot links that were removed from the live collection.
        /// </summary>
        public override void InitModel()
        {
            base.InitModel();
            if (EditObject.SkillLinks != null)
                originalValuesContact.SkillLinks = new ObservableCollection<SkillLink>(EditObject.SkillLinks);
        }
        

        private void OnDeleteSkillCommand()
        {
            var context = new FormController<SkillLink, ContactSkillForm>(
                SelectedSkill, DataAction.Delete, DbContext, new object[] { EditObject.Id, SelectedSkill?.SkillId, EditObject });
            context.ShowDialog();
        }

        private void OnUpdateSkillCommand()
        {
            var context = new FormController<SkillLink, ContactSkillForm>(
                SelectedSkill, DataAction.Edit, DbContext, new object[] { EditObject.Id, SelectedSkill?.SkillId, EditObject });
            context.ShowDialog();
        }

        /// <summary>
        /// Add passes 0 both as the key and as the skill id, because no link exists yet.
        /// </summary>
        private void OnAddSkillCommand()
        {
            var context = new FormController<SkillLink, ContactSkillForm>(
                0, DataAction.Add, DbContext, new object[] { EditObject.Id, 0, EditObject });
            context.ShowDialog();
        }

        /// <summary>
        /// Builds the query as address, city and country name, adding the zipcode when one is set.
        /// For example, address A, city C, country N and zipcode Z give "A, C, N, Z".
        /// </summary>
        private void OnVerifyAddressCommand()
        {
            var emptyFields = false;

            isBusy = true;

            // Address and city must be non-blank, and a country with a positive id must be chosen.
            // Otherwise the alert below runs and isBusy is cleared at once, because no request was
            // sent.
            if (!string.IsNullOrWhiteSpace(EditObject.Address) && !string.IsNullOrWhiteSpace(EditObject.City) &&
                EditObject.CountryId != null && EditObject.CountryId > 0)
            {
                var country = Countries.FirstOrDefault(x => x.Id == EditObject.CountryId.Value);
                var sb = new StringBuilder();
                sb.Append(EditObject.Address);
                sb.Append(", ");
                sb.Append(EditObject.City);
                sb.Append(", ");
                sb.Append(country.Name);
                if (EditObject.Zipcode != null)
                {
                    sb.Append(", ");
                    sb.Append(EditObject.Zipcode);
                }


                mapAction.GeocodeAddress(sb.ToString());
                // Marks that a request went out, so the alert is skipped. isBusy then stays true
                // until MapAction_MapActionFinish runs.
                emptyFields = true;
            }

            if (!emptyFields)
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EnterAddressMessage"));
                isBusy = false;
            }
        }

        /// <summary>
        /// API errors are shown in an error box. For geocode or reverse results, a single hit is
        /// applied directly. Several hits open CompanyAddressChooseForm, and a result is applied
        /// only when that dialog returns true. Zero hits change nothing. isBusy is cleared in every
        /// case, so verification can start again.
        /// </summary>
        public void MapAction_MapActionFinish(object sender, MapActionEventArgs e)
        {
            switch (e.MapActionType)
            {
                case MapActionTypeEnum.APIError:
                    {
                        MessageService.ShowErrorBox(e.Error);
                        break;
                    }
                case MapActionTypeEnum.Geocode:
                case MapActionTypeEnum.Reverse:
                    {
                        if (e.GeocodeResults.Count > 0)
                        {
                            if (e.GeocodeResults.Count > 1)
                            {
                                var context = new FormController<ApiAddress, CompanyAddressChooseForm>(
                                    new ApiAddress(), 
                                    DataAction.Add, 
                                    DbContext, new object[] { e.GeocodeResults });
                                if (context.ShowDialog())
                                {
                                    SetAddressFromResponse(context.FormReturnValue as ApiAddress, e.MapActionType);
                                }
                            }
                            else
                            {
                                var apiAddress = e.GeocodeResults[0];
                                SetAddressFromResponse(apiAddress, e.MapActionType);
                            }

                        }

                        break;
                    }
            }

            isBusy = false;
        }

        /// <summary>
        /// Address and city are always overwritten. The zipcode changes only when the response
        /// carries a non-blank one, so an existing zipcode survives a result without one. The
        /// response country is compared case-insensitively with each country's Name, Code, BgName,
        /// DeName and IVR. The first match sets both Country and CountryId; with no match, the
        /// current country is kept.
        /// </summary>
        private void SetAddressFromResponse(ApiAddress response, MapActionTypeEnum mapActionType)
        {
            EditObject.Address = response.Address;
            var countryName = response.Country;
            var country = Countries.ToList().Find(x => string.Compare(x.Name, countryName, true) == 0 ||
                                                       string.Compare(x.Code, countryName, true) == 0 ||
                                                       string.Compare(x.BgName, countryName, true) == 0 ||
                                                       string.Compare(x.DeName, countryName, true) == 0 ||
                                                       string.Compare(x.IVR, countryName, true) == 0);
            if (country != null)
            {
                EditObject.Country = country;
                EditObject.CountryId = country.Id;
            }
            EditObject.City = response.City;
            if (!string.IsNullOrWhiteSpace(response.Zipcode))
                EditObject.Zipcode = response.Zipcode;
        }

        /// <summary>
        /// Clears DialogResult and lets the base restore the form values, then handles skill links
        /// that were edited through the DbContext. Each saved link (Id &gt; 0) from the snapshot
        /// that is no longer in the contact's collection, and that is tracked as Modified or
        /// Deleted, is reloaded. Entity Framework's Reload re-reads its values from the database
        /// and drops the pending change.
        /// </summary>
        public override void CancelChanges()
        {
            DialogResult = false;
            base.CancelChanges();
            if (originalValuesContact.SkillLinks != null && originalValuesContact.SkillLinks.Count > 0)
            {
                foreach (var skill in originalValuesContact.SkillLinks)
                {
                    if (skill.Id > 0 && !EditObject.SkillLinks.Contains(skill))
                    {
                        var entity = DbContext.Entry(skill);
                        if (entity.State == EntityState.Modified || entity.State == EntityState.Deleted)
                            entity.Reload();
                    }
                }
            }
        }
        #endregion
    }
}
