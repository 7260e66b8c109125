namespace WellaVo.MasterData
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel.Composition;
	using System.Data.Entity;
	using System.Data.Entity.Validation;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using Data.Models;
	using Data.NumberSeries;
	using WellaVo.Infrastructure;
	using Microsoft.Practices.Prism.Commands;

	/// <summary>
	/// The company extended form view model base.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public abstract class CompanyExtendedFormViewModelBase : CompanyFormViewModelBase
	{
		/// <summary>
		/// The name of the creditor number series.
		/// </summary>
		protected const string NrSeriesEntityCreditorName = "CreditorNo";

		/// <summary>
		/// The selected skill detail.
		/// </summary>
		protected SkillLink selectedSkillDetail;

		/// <summary>
		/// The selected policy.
		/// </summary>
		protected CmrPolicy selectedPolicy;

		/// <summary>
		/// The original debit no.
		/// </summary>
		protected string originalDebitorNo;

		/// <summary>
		/// The original creditor no.
		/// </summary>
		protected string originalCreditorNo;

		/// <summary>
		/// The enable subhaulier history.
		/// </summary>
		protected bool enableSubhaulierHistory;

		/// <summary>
		/// The has debit no.
		/// </summary>
		protected bool hasDebitorNo;

		/// <summary>
		/// The has creditor no.
		/// </summary>
		protected bool hasCreditorNo;

		#region Fields

		private ICommand addCmrPolicyCommand;

		private ICommand updateCmrPolicyCommand;

		private ICommand deleteCmrPolicyCommand;

		private DelegateCommand addSkillCommand;

		private DelegateCommand updateSkillCommand;

		private DelegateCommand deleteSkillCommand;

		private DelegateCommand editSubhaulierCommand;

		private DelegateCommand displaySubhaulierHistory;

		private string errorValidCmrPolicyText;

		private string cmrPolicyText;

		private bool hasValidCmrPolicy;

		private ObservableCollection<CmrPolicy> cmrPolicy;

		private Subhaulier subHaulier;

		private ObservableCollection<SkillLink> skillLinks;

		private bool isValid;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CompanyExtendedFormViewModelBase"/> class.
		/// </summary>
		public CompanyExtendedFormViewModelBase()
		{
			AddCmrPolicyCommand = new DelegateCommand(OnAddCmrPolicyCommand);
			// Update and delete need a selected policy; SelectedPolicy's setter raises
			// CanExecuteChanged on both so buttons follow the selection.
			UpdateCmrPolicyCommand = new DelegateCommand(OnUpdateCmrPolicyCommand, () => selectedPolicy != null);
			DeleteCmrPolicyCommand = new DelegateCommand(OnDeleteCmrPolicyCommand, () => selectedPolicy != null);
			EditSubhaulierCommand = new DelegateCommand(OnEditSubhaulierCommand);
			DisplaySubhaulierHistory = new DelegateCommand(OnDisplaySubhaulierHistory, () => EnableSubhaulierHistory);
			AddSkillCommand = new DelegateCommand(OnAddSkillCommand);
			// Update and delete need a selected skill; SelectedSkill's setter raises
			// CanExecuteChanged on both.
			UpdateSkillCommand = new DelegateCommand(OnUpdateSkillCommand, () => SelectedSkill != null);
			DeleteSkillCommand = new DelegateCommand(OnDeleteSkillCommand, () => SelectedSkill != null);
		}

		#region Properties

		/// <summary>
		/// Gets or sets the add cmr policy command.
		/// </summary>
		/// <value>
		/// The add cmr policy command.
		/// </value>
		public ICommand AddCmrPolicyCommand
		{
			get
			{
				return this.addCmrPolicyCommand;
			}

			set
			{
				if (object.Equals(this.addCmrPolicyCommand, value))
				{
					return;
				}

				this.addCmrPolicyCommand = value;
				this.OnPropertyChanged("AddCmrPolicyCommand");
			}
		}

		/// <summary>
		/// Gets or sets the update cmr policy command.
		/// </summary>
		/// <value>
		/// The update cmr policy command.
		/// </value>
		public ICommand UpdateCmrPolicyCommand
		{
			get
			{
				return this.updateCmrPolicyCommand;
			}

			set
			{
				if (object.Equals(this.updateCmrPolicyCommand, value))
				{
					return;
				}

				this.updateCmrPolicyCommand = value;
				this.OnPropertyChanged("UpdateCmrPolicyCommand");
			}
		}

		/// <summary>
		/// Gets or sets the delete cmr policy command.
		/// </summary>
		/// <value>
		/// The delete cmr policy command.
		/// </value>
		public ICommand DeleteCmrPolicyCommand
		{
			get
			{
				return this.deleteCmrPolicyCommand;
			}

			set
			{
				if (object.Equals(this.deleteCmrPolicyCommand, value))
				{
					return;
				}

				this.deleteCmrPolicyCommand = value;
				this.OnPropertyChanged("DeleteCmrPolicyCommand");
			}
		}

		/// <summary>
		/// Gets or sets the add skill command.
		/// </summary>
		/// <value>
		/// The add skill command.
		/// </value>
		public DelegateCommand AddSkillCommand
		{
			get
			{
				return this.addSkillCommand;
			}

			set
			{
				if (object.Equals(this.addSkillCommand, value))
				{
					return;
				}

				this.addSkillCommand = value;
				this.OnPropertyChanged("AddSkillCommand");
			}
		}

		/// <summary>
		/// Gets or sets the update skill command.
		/// </summary>
		/// <value>
		/// The update skill command.
		/// </value>
		public DelegateCommand UpdateSkillCommand
		{
			get
			{
				return this.updateSkillCommand;
			}

			set
			{
				if (object.Equals(this.updateSkillCommand, value))
				{
					return;
				}

				this.updateSkillCommand = value;
				this.OnPropertyChanged("UpdateSkillCommand");
			}
		}

		/// <summary>
		/// Gets or sets the delete skill command.
		/// </summary>
		/// <value>
		/// The delete skill command.
		/// </value>
		public DelegateCommand DeleteSkillCommand
		{
			get
			{
				return this.deleteSkillCommand;
			}

			set
			{
				if (object.Equals(this.deleteSkillCommand, value))
				{
					return;
				}

				this.deleteSkillCommand = value;
				this.OnPropertyChanged("DeleteSkillCommand");
			}
		}

		/// <summary>
		/// Gets or sets the edit subhaulier command.
		/// </summary>
		/// <value>
		/// The edit subhaulier command.
		/// </value>
		public DelegateCommand EditSubhaulierCommand
		{
			get
			{
				return this.editSubhaulierCommand;
			}

			set
			{
				if (object.Equals(this.editSubhaulierCommand, value))
				{
					return;
				}

				this.editSubhaulierCommand = value;
				this.OnPropertyChanged("EditSubhaulierCommand");
			}
		}

		/// <summary>
		/// Gets or sets the display subhaulier history.
		/// </summary>
		public DelegateCommand DisplaySubhaulierHistory
		{
			get
			{
				return this.displaySubhaulierHistory;
			}

			set
			{
				if (object.Equals(this.displaySubhaulierHistory, value))
				{
					return;
				}

				this.displaySubhaulierHistory = value;
				this.OnPropertyChanged("DisplaySubhaulierHistory");
			}
		}

		/// <summary>
		/// Gets or sets the error valid cmr policy text.
		/// </summary>
		public string ErrorValidCmrPolicyText
		{
			get
			{
				return this.errorValidCmrPolicyText;
			}

			set
			{
				if (string.Equals(this.errorValidCmrPolicyText, value, StringComparison.Ordinal))
				{
					return;
				}

				this.errorValidCmrPolicyText = value;
				this.OnPropertyChanged("ErrorValidCmrPolicyText");
			}
		}

		/// <summary>
		/// Gets or sets the cmr policy text.
		/// </summary>
		public string CmrPolicyText
		{
			get
			{
				return this.cmrPolicyText;
			}

			set
			{
				if (string.Equals(this.cmrPolicyText, value, StringComparison.Ordinal))
				{
					return;
				}

				this.cmrPolicyText = value;
				this.OnPropertyChanged("CmrPolicyText");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [interested party].
		/// </summary>
		public bool InterestedParty
		{
			get
			{
				return this.Company.InterestedParty;
			}

			set
			{
				if (this.InterestedParty == value)
				{
					return;
				}

				this.Company.InterestedParty = value;
				// Marking a company as an interested party clears every other role flag; clearing
				// the interested-party flag leaves the other roles untouched.
				if (value)
				{
					// These role flags are written straight to Company, so their own change
					// notifications are not raised here.
					this.Company.IsClient = this.Company.IsLecturer = this.Company.IsActive = this.Company.IsAvailable = this.Company.IsSupplier = this.Company.IsCareGiver = this.Company.IsSubhaulier = this.Company.IsCareRecipient = false;
				}

				this.OnPropertyChanged("InterestedParty");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [enable subhaulier history].
		/// </summary>
		/// <value>
		/// <c>true</c> if [enable subhaulier history]; otherwise, <c>false</c>.
		/// </value>
		public bool EnableSubhaulierHistory
		{
			get
			{
				return this.enableSubhaulierHistory;
			}

			set
			{
				if (this.enableSubhaulierHistory == value)
				{
					return;
				}

				this.enableSubhaulierHistory = value;
				this.OnPropertyChanged("EnableSubhaulierHistory");
				// The history command's CanExecute reads this flag, so bound buttons must be told
				// when it changes.
				this.DisplaySubhaulierHistory.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance has valid CMR policy.
		/// </summary>
		public bool HasValidCmrPolicy
		{
			get
			{
				return this.hasValidCmrPolicy;
			}

			set
			{
				if (this.hasValidCmrPolicy == value)
				{
					return;
				}

				this.hasValidCmrPolicy = value;
				this.OnPropertyChanged("HasValidCmrPolicy");
			}
		}

		/// <summary>
		/// The selected policy.
		/// </summary>
		public CmrPolicy SelectedPolicy
		{
			get
			{
				return this.selectedPolicy;
			}
			set
			{
				if (object.Equals(this.selectedPolicy, value))
				{
					return;
				}

				this.selectedPolicy = value;
				this.OnPropertyChanged("SelectedPolicy");
				((DelegateCommand)this.UpdateCmrPolicyCommand).RaiseCanExecuteChanged();
				((DelegateCommand)this.DeleteCmrPolicyCommand).RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Gets or sets the cmr policy.
		/// </summary>
		/// <value>The cmr policy.</value>
		public ObservableCollection<CmrPolicy> CmrPolicy
		{
			get
			{
				return this.cmrPolicy;
			}

			set
			{
				if (object.Equals(this.cmrPolicy, value))
				{
					return;
				}

				this.cmrPolicy = value;
				this.OnPropertyChanged("CmrPolicy");
			}
		}

		/// <summary>
		/// Gets or sets the sub haulier.
		/// </summary>
		/// <value>The sub haulier.</value>
		public Subhaulier SubHaulier
		{
			get
			{
				return this.subHaulier;
			}

			set
			{
				if (object.Equals(this.subHaulier, value))
				{
					return;
				}

				this.subHaulier = value;
				this.OnPropertyChanged("SubHaulier");
			}
		}

		/// <summary>
		/// Gets or sets the skill links.
		/// </summary>
		/// <value>The skill links.</value>
		public ObservableCollection<SkillLink> SkillLinks
		{
			get
			{
				return this.skillLinks;
			}

			set
			{
				if (object.Equals(this.skillLinks, value))
				{
					return;
				}

				this.skillLinks = value;
				this.OnPropertyChanged("SkillLinks");
			}
		}

		/// <summary>
		/// Gets or sets the selected skill.
		/// </summary>
		public SkillLink SelectedSkill
		{
			get
			{
				return this.selectedSkillDetail;
			}

			set
			{
				if (Equals(this.selectedSkillDetail, value))
				{
					return;
				}

				this.SetProperty(ref this.selectedSkillDetail, value, "SelectedSkill");
				this.UpdateSkillCommand.RaiseCanExecuteChanged();
				this.DeleteSkillCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return this.isValid;
			}

			set
			{
				if (this.isValid == value)
				{
					return;
				}

				this.isValid = value;
				this.OnPropertyChanged("IsValid");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is client.
		/// </summary>
		public bool IsClient
		{
			get
			{
				return this.Company.IsClient;
			}

			set
			{
				if (this.IsClient == value)
				{
					return;
				}

				this.Company.IsClient = value;
				// Turning the client flag off leaves the debtor number as it is; only turning it
				// on restores the original number or, when none was loaded, has SetFinanceNo
				// assign one.
				if (value)
				{
					if (this.hasDebitorNo)
					{
						this.Finance.DebitorNo = this.originalDebitorNo;
					}
					else
					{
						this.SetFinanceNo();
					}
				}

				this.OnPropertyChanged("IsClient");
			}
		}
		#endregion

		/// <summary>
		/// Initializes the model.
		/// </summary>
		public override void InitModel()
		{
			base.InitModel();

			this.ErrorValidCmrPolicyText = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorValidCmrPolicy", null, null);
			this.CmrPolicyText = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CmrPolicy", null, null);

			// These flags and originals are taken once per InitModel; IsClient uses them to put
			// back the debtor number that was loaded instead of drawing a new one.
			this.hasDebitorNo = !string.IsNullOrWhiteSpace(this.Finance.DebitorNo);
			this.hasCreditorNo = !string.IsNullOrWhiteSpace(this.Finance.CreditorNo);
			this.originalCreditorNo = this.Finance.CreditorNo;
			this.originalDebitorNo = this.Finance.DebitorNo;

			// EnableSubhaulierHistory needs a non-zero CompanyId on SubHaulier and at least one
			// Subhaulier row for this company. SubHaulier is only assigned further down, so at
			// this point it still holds whatever it held before InitModel; when it is null, the
			// null-conditional yields null, null != 0 is true, and only the database count
			// decides.
			this.EnableSubhaulierHistory = this.SubHaulier?.CompanyId != 0 && this.DbContext.Subhaulier.Where(x => x.CompanyId == this.Company.Id).ToList().Count > 0;

			// Load pulls this company's policies into the context, but Local holds every tracked
			// CmrPolicy, including unsaved additions, so the collection is built from the context
			// cache rather than from the query result.
			this.DbContext.CmrPolicy.Where(x => x.CompanyId == this.Company.Id).Load();
			this.CmrPolicy = new ObservableCollection<CmrPolicy>(this.DbContext.CmrPolicy.Local);

			// The whole Subhaulier table is materialised before filtering, so the date filter runs
			// in memory. Only records with no ThruDate or a ThruDate on or after today are kept,
			// the newest FromDate wins, and with no match a fresh Subhaulier is used, so
			// SubHaulier is never null after this line.
			this.SubHaulier = this.DbContext.Subhaulier.ToList().Where(x => x.CompanyId == this.Company.Id && (x.ThruDate == null || x.ThruDate >= DateTime.Today)).OrderByDescending(x => x.FromDate)
				.FirstOrDefault() ?? new Subhaulier();

			// A policy counts as valid when it has no expiry date or expires today or later; for
			// example, with today's date a policy expiring yesterday is ignored, while one
			// expiring today still counts.
			this.HasValidCmrPolicy = this.CmrPolicy.ToList().Any(x => x.ExpireDate >= DateTime.Today || x.ExpireDate == null);

			// Skills are only queried for a saved company; for a new one (Id 0) SkillLinks keeps
			// its earlier value, which may be null.
			if (this.EditObject.Id > 0)
			{
				this.SkillLinks = new ObservableCollection<SkillLink>(this.DbContext.SkillLink.Include(x => x.Skill)
																	  .Include(x => x.Skill.Type)
																	  .Where(x => x.CompanyId == this.EditObject.Id).ToList());
			}

			// Runs last, after base.InitModel has supplied Finance, so the VAT check sees the
			// loaded finance data.
			this.SetIsValid();
		}

		/// <summary>
		/// Determines whether this instance is valid.
		/// </summary>
		protected void SetIsValid()
		{
			// Without VAT registration the form is always valid; with it, both VAT registration
			// number parts must be non-empty.
			if (!this.Finance.HasVatRegistration)
			{
				this.IsValid = true;
				return;
			}

			this.IsValid = !string.IsNullOrEmpty(this.Finance.VatRegNo1) && !string.IsNullOrEmpty(this.Finance.VatRegNo2);
		}

		#region Methods

		protected virtual void OnDeleteSkillCommand()
		{
			var controller = new FormController<SkillLink, CompanySkillForm>(this.SelectedSkill, DataAction.Delete, this.DbContext, null);

			if (controller.ShowDialog())
			{
				// The link is removed from the list only when the dialog reports success; a
				// cancelled delete leaves it in place.
				this.SkillLinks.Remove(this.SelectedSkill);
			}
		}

		protected virtual void OnUpdateSkillCommand()
		{
			new FormController<SkillLink, CompanySkillForm>(this.SelectedSkill, DataAction.Update, this.DbContext, null).ShowDialog();
		}

		protected virtual void OnAddSkillCommand()
		{
			var conroller = new FormController<SkillLink, CompanySkillForm>(new SkillLink { Company = this.EditObject, CompanyId = this.EditObject.Id }, DataAction.Add, this.DbContext, null);

			if (conroller.ShowDialog())
			{
				// After a successful add the list is rebuilt from the context cache, not from the
				// database, and only links with no ItemId for this company are kept, so the new
				// unsaved link shows up.
				this.SkillLinks = new ObservableCollection<SkillLink>(this.DbContext.SkillLink.Local.Where(x => x.ItemId == null && x.CompanyId == this.EditObject.Id));
			}
		}

		private void OnEditSubhaulierCommand()
		{
			new FormController<Subhaulier, SubHaulierForm>(this.SubHaulier, DataAction.Update, this.DbContext, new object[] { this.Company.Id, this.Currency }).ShowDialog();

			// Only the context cache is checked here, so history is enabled once any Subhaulier
			// for this company is tracked, whether or not it has been saved.
			var subHaulier = new List<Subhaulier>(this.DbContext.Subhaulier.Local.Where(x => x.CompanyId == this.Company.Id));
			this.EnableSubhaulierHistory = subHaulier.Count > 0;
		}

		private void OnDisplaySubhaulierHistory()
		{
			new FormController<Subhaulier, SubHaulierForm>(this.SubHaulier, DataAction.Display, this.DbContext, new object[] { this.Company.Id, this.Currency }).ShowDialog();
		}

		private void OnDeleteCmrPolicyCommand()
		{
			new FormController<CmrPolicy, CmrPolicyForm>(this.selectedPolicy, DataAction.Delete, this.DbContext, new object[] { this.Company.Id }).ShowDialog();
			// After the dialog the policies are reloaded and the valid-policy flag is worked out
			// again, because the dialog may have changed the context whatever its result.
			this.DbContext.CmrPolicy.Where(x => x.CompanyId == this.Company.Id).Load();
			this.CmrPolicy = new ObservableCollection<CmrPolicy>(this.DbContext.CmrPolicy.Local);
			this.HasValidCmrPolicy = this.CmrPolicy.ToList().Any(x => x.ExpireDate >= DateTime.Today || x.ExpireDate == null);
		}

		private void OnUpdateCmrPolicyCommand()
		{
			new FormController<CmrPolicy, CmrPolicyForm>(this.selectedPolicy, DataAction.Update, this.DbContext, new object[] { this.Company.Id }).ShowDialog();
			// Same refresh as after a delete, so the list and HasValidCmrPolicy follow any edit to
			// the expiry date.
			this.DbContext.CmrPolicy.Where(x => x.CompanyId == this.Company.Id).Load();
			this.CmrPolicy = new ObservableCollection<CmrPolicy>(this.DbContext.CmrPolicy.Local);
			this.HasValidCmrPolicy = this.CmrPolicy.ToList().Any(x => x.ExpireDate >= DateTime.Today || x.ExpireDate == null);
		}

		private void OnAddCmrPolicyCommand()
		{
			new FormController<CmrPolicy, CmrPolicyForm>(new CmrPolicy { CompanyId = this.Company.Id }, DataAction.Add, this.DbContext, new object[] { this.Company.Id }).ShowDialog();
			// Same refresh as after a delete; a policy added in the dialog is still in Local even
			// before it is saved.
			this.DbContext.CmrPolicy.Where(x => x.CompanyId == this.Company.Id).Load();
			this.CmrPolicy = new ObservableCollection<CmrPolicy>(this.DbContext.CmrPolicy.Local);
			this.HasValidCmrPolicy = this.CmrPolicy.ToList().Any(x => x.ExpireDate >= DateTime.Today || x.ExpireDate == null);
		}

		/// <summary>
		/// Checks the model.
		/// </summary>
		protected override bool CheckModel()
		{
			var result = base.CheckModel();
			if (result)
			{
				// The Subhaulier entity is only validated when the base checks pass, and its
				// result is combined into the overall outcome.
				var validation = this.DbContext.Entry(this.SubHaulier).GetValidationResult();
				result &= validation.IsValid;
			}

			return result;
		}

		/// <summary>
		/// Called when [update finance command].
		/// </summary>
		protected override void OnUpdateFinanceCommand()
		{
			base.OnUpdateFinanceCommand();
			// Finance data may have changed in the finance dialog, so the VAT validity is worked
			// out again.
			this.SetIsValid();
		}

		#endregion

		/// <summary>
		/// Checks for mandatory data.
		/// </summary>
		public override void CheckForMandatoryData()
		{
			base.CheckForMandatoryData();

			// Both checks can add a message, so an expired creditor series and the lack of an open
			// series are reported separately.
			if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(this.DbContext, NrSeriesEntityCreditorName))
			{
				this.NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage,
					NrSeriesEntityCreditorName));
			}

			if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(this.DbContext, NrSeriesEntityCreditorName))
			{
				this.NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityCreditorName));
			}
		}
	}
}
