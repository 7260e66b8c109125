/*
 * Lists the visible CurrentSetup rows and routes editing of each row to a form chosen by the row's
 * name. LoadData refreshes the bound collection and keeps the current selection by id. For
 * non-admin users it also hides one admin-user entry. Each command handler opens a modal
 * FormController dialog, then calls LoadViewModel and reselects the row by id, because the reload
 * can replace the item instances. Add and Delete can never execute. Edit is allowed for any
 * selected row except LockId. The Shared export means one instance, and so one list and selection,
 * serves every consumer.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using CreationPolicy = System.ComponentModel.Composition.CreationPolicy;

namespace WellaVo.Administration {
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class DatabaseSettingsPaneViewModel : PaneViewModelBase {
		#region fields

		private CurrentSetup selectedItem;
		private ObservableCollection<CurrentSetup> databaseSettings;

		#endregion

		public DatabaseSettingsPaneViewModel() {
			// CanExecute always returns false, so Add and Delete stay disabled no matter what is
			// selected.
			AddCommand = new DelegateCommand(OnAddCommand, () => false);
			// The comparison ignores case, so "lockid" or "LOCKID" is blocked too.
			EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null && string.Compare(SelectedItem.Name, "LockId", StringComparison.OrdinalIgnoreCase) != 0);
			DeleteCommand = new DelegateCommand(OnDeleteCommand, () => false);
		}

		#region properties

		public ObservableCollection<CurrentSetup> DatabaseSettings {
			get { return databaseSettings; }
			set {
				if(Equals(DatabaseSettings, value)) {
					return;
				}

				SetProperty(ref databaseSettings, value);
			}
		}

		public CurrentSetup SelectedItem {
			get { return selectedItem; }
			set {
				if(Equals(selectedItem, value)) {
					return;
				}

				// Selection drives the Edit command's CanExecute, so the commands must be told to
				// re-query it on every change.
				SetProperty(ref selectedItem, value);
				((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
				((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
			}
		}

		#endregion

		#region CRUD

		protected override void LoadData(WellaVoDbContext db) {
			string userName = db.GetUserName();
			// The admin check goes through WebApiClient with the user name taken from the database
			// context.
			bool isAdmin = WebApiClient.Instance.CanAlterLogin(userName);

			// Created lazily on the first load, so the same collection instance stays bound across
			// reloads.
			if(DatabaseSettings == null) {
				DatabaseSettings = new ObservableCollection<CurrentSetup>();
			}

			// Remembers the selected id before the reload. Zero means nothing was selected, and
			// the restore step below is skipped.
			int id = SelectedItem?.Id ?? 0;

			// Only rows with IsVisible set are loaded into Local before they are merged into the
			// bound collection.
			db.CurrentSetup.Where(x => x.IsVisible).Load();
			MergeLeftToRight(db.CurrentSetup.Local, DatabaseSettings);

			if(!isAdmin) {
				// Non-admins do not see the admin-user entry. The match is culture-sensitive and
				// case-sensitive on the exact name.
				CurrentSetup currentSetup = DatabaseSettings.FirstOrDefault(x => string.Compare(x.Name, "DocuWare.AdminUser") == 0);
				if(currentSetup != null) {
					DatabaseSettings.Remove(currentSetup);
				}
			}		

			if(id > 0 && DatabaseSettings != null) {
				// If the previously selected row is no longer in the list, for example because it
				// was hidden for non-admins, SingleOrDefault returns null and the selection
				// clears.
				SelectedItem = DatabaseSettings.SingleOrDefault(x => x.Id == id);
			}
		}

		private void SelectRow(int id) {
			// SingleOrDefault throws if two rows share the id, and yields null if none matches.
			SelectedItem = DatabaseSettings.SingleOrDefault(x => x.Id == id);
		}

		[CommandSecurity]
		private void OnAddCommand() {
			// The selection is captured first because LoadViewModel rebuilds the list the
			// selection points into.
			CurrentSetup item = SelectedItem;

			// Id 0 together with CREATE makes the form build a new Setup rather than look one up.
			new FormController<Setup, DatabaseSettingsForm>(0, DataAction.CREATE).ShowDialog();
			LoadViewModel();

			if(item != null) {
				SelectRow(item.Id);
			}
		}

		[CommandSecurity]
		private void OnEditCommand() {
			if(SelectedItem != null) {
				int itemId = SelectedItem.Id;
				// The dialog is modal, so the reload runs only after the user closes it. The
				// stored itemId is used because SelectedItem may change during the reload.
				ShowTemplateForm();
				LoadViewModel();
				SelectRow(itemId);
			}
		}

		[CommandSecurity]
		private void OnDeleteCommand() {
			if(SelectedItem != null) {
				int itemId = SelectedItem.Id;
				new FormController<Setup, DatabaseSettingsForm>(SelectedItem.Id, DataAction.DELETE).ShowDialog();
				LoadViewModel();
				SelectRow(itemId);
			}
		}

		public override void ResetViewModel() {
			// DatabaseSettings starts out null and is only created by LoadData, so Clear expects a
			// load to have happened first.
			SelectedItem = null;
			DatabaseSettings.Clear();
		}

		#endregion

		private void ShowTemplateForm() {
			// Names match exactly and case-sensitively. Any name not listed falls through to the
			// generic DatabaseSettingsForm. Cases that pass SelectedItem.Name let one form class
			// serve several settings; for example, the same form edits both
			// "MinimumAmount.Invoice" and "MinimumAmount.CreditNote".
			switch(SelectedItem.Name) {
				case "AdministratorEmail":
				case "OfficeEmail":
				case "SystemEmail":
					new FormController<Setup, AdministratorEmailForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "Booking.CancelStartTimeDifference":
					new FormController<Setup, CancelStartTimeDifferenceForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				case "Booking.WorkDayHours":
					new FormController<Setup, WorkDayHourForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				case "Invoice.SkipPrintOnPaper":
				case "Vehicle.UseCommissionNumber":
				case "VehicleSettings.Visible":
				case "MasterData.ShowCareGiverButton":
				case "MasterData.ShowOrganisationButton":
				case "Invoice.EnableEditAfterPrint":
				case "IssueNote.IgnoreInStockQuantities":
					new FormController<Setup, UseCommissionNumberForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "DocuWare.FileCabinetsAndSettings":
					// Without a connection, an alert is shown instead of the form and nothing is
					// edited.
					if(!DocuWareConnection.Instance.HasConnection(null)) {
						MessageService.ShowAlertMessageByConstantName("MissingDocuWareConnectionMessage");
					} else {
						new FormController<Setup, FileCabinetsAndSettingsForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					}
					break;

				case "CashDesk.LoginDataInterval":
				case "WebApiErrorLog.Buffer":
				case "TelematicsHistory.CleanupInterval":
				case "TelematicsData.FullDataKeepDays":
					// TimeIntervalForm is shared across many settings, so the unit passed here
					// (Days) tells it how to interpret the value. The next cases pass Minutes,
					// Hours or SpecificDay.
					new FormController<Setup, TimeIntervalForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name, TimeIntervalsEnum.Days).ShowDialog();
					break;

				case "CashDeskLogoutTimer.MaximumInactivityInterval":
				case "DeviceLocation.Time":
				case "DeviceLocation.TimerRunInterval":
				case "DocuWare.SettingsRefresh":
					new FormController<Setup, TimeIntervalForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name, TimeIntervalsEnum.Minutes).ShowDialog();
					break;

				case "TelematicsData.SparseDataIntervalHours":
					new FormController<Setup, TimeIntervalForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name, TimeIntervalsEnum.Hours).ShowDialog();
					break;

				case "DueDay.CredintNote":
				case "DueDay.Invoice":
					new FormController<Setup, TimeIntervalForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name, TimeIntervalsEnum.SpecificDay).ShowDialog();
					break;

				case "XServer.CenterMapLat":
				case "XServer.CenterMapLng":
				case "CompanyApproach.Tolerance":
				case "DeviceLocation.Distance":
					new FormController<Setup, MapSettingsForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "XServer.CenterMapZoom":
					new FormController<Setup, MapZoomForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				case "MinimumAmount.CreditNote":
				case "MinimumAmount.Invoice":
					new FormController<Setup, MinimumAmountForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "TelematicsData.Car.CaptionFields":
				case "TelematicsData.Trailer.CaptionFields":
				case "TelematicsData.Truck.CaptionFields":
				case "TelematicsData.CashDesk.CaptionFields":
				case "TransAM.InfoFields":
				case "TelematicsData.Car.InfoFields":
				case "TelematicsData.CashDesk.InfoFields":
				case "TelematicsData.Trailer.InfoFields":
				case "TelematicsData.Truck.InfoFields":
					new FormController<Setup, CaptionFieldsForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "InvoiceMailService.StartTime":
					new FormController<Setup, TimePickerForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "CompanyLogo":
					new FormController<Setup, CompanyLogoForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				case "SystemEmailLanguage":
					new FormController<Setup, EmailLanguageForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				case "DeviceLocation.DefaultMapCenter":
					new FormController<Setup, DefaultMapCenterFrom>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				case "RouteInvoice.MidPeriodDate":
				case "ServicesDone.MidPeriodDate":
					new FormController<Setup, MidPeriodDateForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "TelematicsData.LastCleanDataTime":
					new FormController<Setup, LastCleanDataTimeForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				case "PaymentXml.InputDirectory":
				case "PaymentXml.OutputDirectory":
				case "PaymentXml.XsdFileCamt054":
					new FormController<Setup, SelectDirectoryForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "PaymentXml.MaxReadFiles":
					new FormController<Setup, MaxReadFilesForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				case "Booking.CancelReasonTemplate":
				case "Booking.CancelEmailTemplate":
				case "Booking.RemovedTemplate":
				case "CreditNoteMailService.EmailTemplate":
				case "InvoiceMailService.ReminderEmailTemplate":
				case "SendDocumentCreditNote.EmailTemplate":
				case "SendDocumentInvoice.EmailTemplate":
				case "SendDocumentOffer.CustomerEmailTemplate":
				case "SendDocumentOffer.EmailTemplate":
				case "SendDocumentOrder.EmailTemplate":
				case "SendDocumentVehicle.EmailTemplate":
				case "NumberSeriesWarningEmailTemplate":
				case "SendDocumentOffer.FreelancerEmailTemplate":
				case "BookingAttendee.EmailTemplate":
					new FormController<Setup, ReasonTemplateForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "UIResources.CompanyModule":
					new FormController<Setup, UiResourcesForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "MailService.SmtpCredentials":
					new FormController<Setup, SmtpCredentialsForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "YandexTranslator.ApiKey":
					new FormController<Setup, YandexTranslatorForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;

				case "MicrosoftTranslator.Settings":
					new FormController<Setup, MicrosoftTranslatorForm>(SelectedItem.Id, DataAction.EDIT, null, SelectedItem.Name).ShowDialog();
					break;
				case "DocuWare.AdminUser":
					new FormController<Setup, DocuWareAdminUserForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;

				default:
					// The generic form handles plain text or binary values, including encrypted
					// ones.
					new FormController<Setup, DatabaseSettingsForm>(SelectedItem.Id, DataAction.EDIT).ShowDialog();
					break;
			}
		}
	}
}
