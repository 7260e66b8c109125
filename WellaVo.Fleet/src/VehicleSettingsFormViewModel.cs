/*
 * View model for a form that edits a vehicle's dated telematics and trailer setting, or browses
 * its history read-only. InitModel reads the vehicle id and trailer flag from Parameters. In
 * read-only mode it pages through the vehicle's loaded settings, oldest to newest, and shows each
 * one through Settings. Otherwise the form binds to EditObject. On save, Update dates the edited
 * setting from today, adds it as a new record where needed, and closes the vehicle's open setting
 * the day before.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet {
	/// <summary>
	/// MEF builds a new instance for each import, so history, position and commands belong to one
	/// form.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export]
	public class VehicleSettingsFormViewModel : FormViewModelBase<VehicleSetting> {
		/// <summary>
		/// The vehicle's settings sorted by FromDate, filled only in read-only mode; Position
		/// indexes into it.
		/// </summary>
		private List<VehicleSetting> history;

		private int position;

		private VehicleSetting settings;

		public string TelematicsCode {
			get {
				// A new setting reads from Settings while any other mode reads EditObject, but the
				// setter always writes to EditObject.
				if (this.DataAction == DataAction.NewSetting) {
					return this.Settings.TelematicCode;
				}
				else {
					return this.EditObject.TelematicCode;
				}
			}
			set {
				if (string.Equals(this.TelematicsCode, value, StringComparison.Ordinal)) {
					return;
				}
				else {
					this.EditObject.TelematicCode = value;
					this.OnPropertyChanged("TelematicsCode");
				}
			}
		}

		public IEnumerable<KeyValuePair<int, string>> TelematicsProviders {
			get {
				// Enum.GetValues yields one entry per named member, so members sharing a value
				// would repeat; Distinct keeps one pair per value.
				return Enum.GetValues(typeof(TelematicsProvider)).Cast<TelematicsProvider>().Distinct().Select(x => new KeyValuePair<int, string>((int)x, x.ToString()));
			}
		}

		public string DeviceText {
			get {
				return VehicleSettingsFormViewModel.GetTelematicsDeviceIdResourceText(this.EditObject.TelematicProvider);
			}
		}

		public int? TelematicProvider {
			get {
				// Read-only mode shows the browsed history record, so it reads Settings instead of
				// EditObject.
				if (this.DataAction == DataAction.NewSetting || this.IsReadOnly) {
					return this.Settings.TelematicProvider;
				}
				else {
					return this.EditObject.TelematicProvider;
				}
			}
			set {
				if (Nullable.Equals(this.TelematicProvider, value)) {
					return;
				}
				else {
					int? oldProvider = null;
					this.EditObject.TelematicProvider = value;
					// The local only carries the value into SetProperty for its change notice; the
					// real storage is EditObject.
					this.SetProperty(ref oldProvider, value, "TelematicProvider");
					this.SuggestDeviceId();
				}
			}
		}

		public VehicleSetting Settings {
			get => this.settings;
			set {
				if (object.Equals(this.settings, value)) {
					return;
				}
				this.SetProperty(ref this.settings, value, nameof(this.Settings));
				// This goes through TelematicProvider, which writes to EditObject and may propose
				// a device code; read-only, it already reads Settings, so nothing is written.
				this.TelematicProvider = value?.TelematicProvider;
				// Both getters may read Settings, so bindings are refreshed even when the provider
				// did not change.
				this.OnPropertyChanged("TelematicsCode");
				this.OnPropertyChanged("TelematicProvider");
			}
		}

		private bool isTrailer;

		public bool IsTrailer {
			get => this.isTrailer;
			set {
				if (this.isTrailer == value) {
					return;
				}
				this.isTrailer = value;
				this.OnPropertyChanged(nameof(this.IsTrailer));
			}
		}

		private ICommand prevRecordCommand;

		public ICommand PrevRecordCommand {
			get => this.prevRecordCommand;
			set {
				if (object.Equals(this.prevRecordCommand, value)) {
					return;
				}
				this.prevRecordCommand = value;
				this.OnPropertyChanged(nameof(this.PrevRecordCommand));
			}
		}

		private ICommand nextRecordCommand;

		public ICommand NextRecordCommand {
			get => this.nextRecordCommand;
			set {
				if (object.Equals(this.nextRecordCommand, value)) {
					return;
				}
				this.nextRecordCommand = value;
				this.OnPropertyChanged(nameof(this.NextRecordCommand));
			}
		}

		public int Position {
			get => this.position;
			set {
				if (this.position == value) {
					return;
				}
				// This calls RaiseCanExecuteChanged on both commands, so they must be created
				// before Position is first assigned.
				this.SetProperty(ref this.position, value, nameof(this.Position));
                ((DelegateCommand)this.PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.NextRecordCommand).RaiseCanExecuteChanged();
			}
		}

		private ObservableCollection<TrailersWithoutLink> trailers;

		public ObservableCollection<TrailersWithoutLink> Trailers {
			get => this.trailers;
			set {
				if (object.Equals(this.trailers, value)) {
					return;
				}
				this.trailers = value;
				this.OnPropertyChanged(nameof(this.Trailers));
			}
		}

		public override void SaveChanges() {
			this.DialogResult = true;
			// DialogResult is set even when nothing is saved, so closing a read-only form still
			// reports true.
			if (this.IsReadOnly) {
				return;
			}
			this.Update();
		}

		public override void InitModel() {
			this.IsDetail = true;
			this.DialogResult = false;
			// Parameters must hold the vehicle id at index 0 and the trailer flag at index 1.
			int vehicleId = (int)this.Parameters[0];
            this.IsTrailer = (bool)this.Parameters[1];
            if (this.IsReadOnly) {
				// Only settings already in the context's Local cache are listed; none are queried
				// here.
				this.history = this.DbContext.VehicleSetting.Local.Where(x => x.VehicleId == vehicleId).OrderBy(x => x.FromDate).ToList();
				this.PrevRecordCommand = new DelegateCommand(this.OnPrevRecordCommand, () => this.Position > 0);
				this.NextRecordCommand = new DelegateCommand(this.OnNextRecordCommand, () => this.Position < this.history.Count - 1);
				// Start at the newest record. With no loaded setting for the vehicle the index is
				// -1 and the edited setting is shown instead.
				this.Position = this.history.Count - 1;
				this.Settings = this.history.Count > 0 ? this.history[this.Position] : this.EditObject;
			}
			else {
				this.Settings = this.EditObject;
			}

			if (this.DataAction == DataAction.NewSetting) {
				// For a new setting only its current trailer is loaded. Other modes load active
				// trailers that are unattached or already linked to this setting.
				this.DbContext.TrailersWithoutLink.Where(x => x.Id == this.Settings.TrailerId).Load();
			}
			else {
				this.DbContext.TrailersWithoutLink.Where(x => (!x.IsAttached || x.Id == this.Settings.TrailerId) && x.IsActive).Load();
			}

			// Local is a live collection, so trailers loaded later will also show up in the list.
			this.Trailers = this.DbContext.TrailersWithoutLink.Local;
		}

		// Save data
		protected void Update() {
			// in edit mode save is not needed, mos probably will never happen
			if (this.DbContext.Entry(this.EditObject).State == EntityState.Unchanged && this.DataAction == DataAction.Edit) {
				return;
			}

			// The old FromDate is kept because the duplicate check below looks for a record with
			// that date, not with today.
			DateTime? date = this.EditObject.FromDate;
			this.EditObject.FromDate = DateTime.Today;
			this.EditObject.ThruDate = null;
            this.EditObject.VehicleId = (int)this.Parameters[0];

            // This queries the whole VehicleSetting table, before EditObject is added.
            List<VehicleSetting> list = this.DbContext.VehicleSetting.ToList();
			// With no existing record for this vehicle and date, EditObject becomes a new row.
			// Otherwise only its changed values remain.
			if (list.Find(x => x.VehicleId == this.EditObject.VehicleId && x.FromDate == date) == null) {
				this.DbContext.VehicleSetting.Add(this.EditObject);

				// The list predates the Add, so this finds an earlier open setting, and only the
				// first one. Saving on the 10th sets its ThruDate to the 9th.
				VehicleSetting preSetting = list.Find(x => x.VehicleId == this.EditObject.VehicleId && !x.ThruDate.HasValue);
				if (preSetting != null) {
					preSetting.ThruDate = DateTime.Today.AddDays(-1);
				}
			}
		}

		protected override bool IsModelValid() {
			return this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid;
		}

		private void OnNextRecordCommand() {
			// The guard keeps the index in range even if the command runs while CanExecute is
			// false.
			if (this.Position >= this.history.Count - 1) {
				return;
			}

			this.Position += 1;
			this.Settings = this.history[this.Position];
		}

		private void OnPrevRecordCommand() {
			if (this.Position <= 0) {
				return;
			}

			this.Position -= 1;
			this.Settings = this.history[this.Position];
		}
		public static string GetTelematicsDeviceIdResourceText(int? telematicsProvider) {
			if (telematicsProvider == null) {
				return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DeviceNo", null, null);
			}
			// An int that matches no member falls to the default label.
			switch ((TelematicsProvider)telematicsProvider) {
				case TelematicsProvider.Holux:
					return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:GatewayNo", null, null);
				case TelematicsProvider.PP:
					// For PP, we have no "Device No", but "Gateway No" and "SIM card no"
					return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SimcardNo", null, null);
				default:
					return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DeviceNo", null, null);
			}
		}

		public void SuggestDeviceId() {
			var vehicleId = this.Settings.VehicleId;
			// A vehicle id below 1 or a missing provider gives nothing to look up.
			if (vehicleId < 1 || this.Settings.TelematicProvider == null) {
				return;
			}

			// SingleOrDefault throws if the vehicle has more than one number plate.
			var plateNo = this.DbContext.NumberPlateDetail.SingleOrDefault(x => x.VehicleId == vehicleId)?.Number;
			if (plateNo == null) {
				return;
			}

			var provider = (TelematicsProvider)this.Settings.TelematicProvider;
			// only PP, TomTom
			if (provider != TelematicsProvider.PP && provider != TelematicsProvider.TomTom) {
				return;
			}


			// The lookup matches the plate ignoring case and the exact provider, and throws if
			// more than one device matches.
			var modelTelematics = this.DbContext.TelematicsDeviceInfo.SingleOrDefault(x => string.Compare(x.PlateNo, plateNo, ignoreCase: true) == 0 && x.Provider == provider);

			// we ignore case and have plateno and provider, that is the best match.

			if (modelTelematics != null) {
				// A blank SIM card number leaves the code as it is. Any other value is written to
				// EditObject through the TelematicsCode setter.
				this.TelematicsCode = string.IsNullOrWhiteSpace(modelTelematics.Simcard) ? this.TelematicsCode : modelTelematics.Simcard;
			}
		}
		
	}
}
