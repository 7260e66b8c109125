/*
 * Edits a single parcel in a dialog form. InitModel loads into the DbContext the parcel, its
 * contract position, that position's contract, and every transport whose end date has not yet
 * passed. It then fills the display strings for the header, the client, the loading and unloading
 * points and the assigned transport number. Setting either date writes it directly to EditObject
 * and reruns the date check without an alert. IsModelValid runs the same check with an alert, and
 * SaveChanges sets DialogResult to true before calling the base save.
 */
namespace WellaVo.Transport
{
    using Microsoft.Practices.Prism.Mvvm;
    using WellaVo.Infrastructure;
    using System;
    using Telerik.Windows.Controls;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Globalization;
    using System.Linq;
    using WPFLocalizeExtension.Extensions;
    using WellaVo.Resources;

    /// <summary>
    /// NonShared gives every import its own instance, so each open dialog keeps separate edit
    /// state.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DispositionFormViewModel : FormViewModelBase<Data.Models.Parcel>
    {
        #region Fields

        private int transportId;
        private string formText;
        private string transportTaskNo;
        private string loadingPoint;
        private string unloadingPoint;
        /// <summary>
        /// Starts as true in InitModel and is recomputed whenever either date changes or validation
        /// runs.
        /// </summary>
        private bool parcelDatesValid;
        private List<Data.Models.Transport> transport;
        private string client;

        #endregion

        #region Properties

        public string FormText
        {
            get => formText;
            set
            {
                if (string.Equals(formText, value, StringComparison.Ordinal))
                    return;
                formText = value;
                OnPropertyChanged(() => FormText);
            }
        }

        public string TransportTaskNo
        {
            get => transportTaskNo;
            set
            {
                if (string.Equals(transportTaskNo, value, StringComparison.Ordinal)) return;
                transportTaskNo = value;
                OnPropertyChanged(() => TransportTaskNo);
            }
        }

        public string LoadingPoint
        {
            get => loadingPoint;
            set
            {
                if (string.Equals(loadingPoint, value, StringComparison.Ordinal)) return;
                loadingPoint = value;
                OnPropertyChanged(() => LoadingPoint);
            }
        }

        public string UnloadingPoint
        {
            get => unloadingPoint;
            set
            {
                if (string.Equals(unloadingPoint, value, StringComparison.Ordinal)) return;
                unloadingPoint = value;
                OnPropertyChanged(() => UnloadingPoint);
            }
        }

        public bool ParcelDatesValid
        {
            get => parcelDatesValid;
            set
            {
                if (parcelDatesValid == value) return;
                parcelDatesValid = value;
                OnPropertyChanged(() => ParcelDatesValid);
            }
        }

        public string ErrorMessage
        {
            get
            {
                // The resource is looked up on every read rather than cached.
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidDateParcel");
            }
        }

        public DateTime? LoadingDate
        {
            get { return EditObject.LoadingDate; }
            set
            {
                // An unchanged value returns here, so neither the write nor revalidation happens.
                if (LoadingDate == value) return;
                DateTime? loadingDate = null;
                SetProperty(ref loadingDate, value);
                // The date is stored only on the entity; the getter reads it back from there.
                EditObject.LoadingDate = value;
                // Passing false recomputes the flag without popping up an alert while the user
                // edits.
                ParcelDatesValid = ValidateParcelDates(false);
            }
        }

        public DateTime? UnloadingDate
        {
            get { return EditObject.UnloadingDate; }
            set
            {
                if (UnloadingDate == value) return;
                DateTime? unloadingDate = null;
                SetProperty(ref unloadingDate, value);
                EditObject.UnloadingDate = value;
                ParcelDatesValid = ValidateParcelDates(false);
            }
        }

        public List<Data.Models.Transport> Transport
        {
            get => transport;
            set
            {
                if (Equals(transport, value)) return;
                transport = value;
                OnPropertyChanged(() => Transport);
            }
        }

        public string Culture => CultureInfo.CurrentCulture.Name;

        public string Client
        {
            get => client;
            set
            {
                if (string.Equals(client, value, StringComparison.Ordinal)) return;
                client = value;
                OnPropertyChanged(() => Client);
            }
        }

        #endregion

        public override void InitModel()
        {
            DialogResult = false;
            ParcelDatesValid = true;

            // Load pulls the matching rows into the context, and the entity is then read back from
            // Local, the in-memory set of tracked entities.
            DbContext.Parcel.Where(x => x.Id == EditObjectId).Load();
            EditObject = DbContext.Parcel.Local.FirstOrDefault();

            DbContext.ContractPosition.Where(x => x.Id == EditObject.PositionId).Load();
            var position = DbContext.ContractPosition.Local.FirstOrDefault();

            DbContext.Contract.Where(x => x.Id == position.ContractId).Load();
            var contract = DbContext.Contract.Local.FirstOrDefault();

            // Only transports ending now or later are offered; for example, one that ended
            // yesterday is excluded.
            DbContext.Transport.Where(x => x.EndDate >= DateTime.Now).Load();
            Transport = new List<Data.Models.Transport>(DbContext.Transport.Local);

            // Produces a header such as "Parcel: 12.3.7" from the contract, position and parcel
            // numbers.
            FormText = $"{LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Parcel")}: {contract.No}.{position.No}.{EditObject.No}";
            Client = contract.Client.Name;
            // Parameters[0] must hold a boxed int, otherwise the cast throws.
            transportId = (int)Parameters[0];

            // The number shown belongs to the transport already assigned, read before any override
            // from the parameter below.
            if (EditObject.Transport != null)
            {
                DbContext.Transport.Where(x => x.Id == EditObject.TransportId).Load();
                var transportTask = DbContext.Transport.Local.FirstOrDefault(x => x.Id == EditObject.TransportId);
                TransportTaskNo = transportTask.No;
            }

            // A zero or negative id keeps the parcel's existing transport.
            if (transportId > 0) EditObject.TransportId = transportId;

            if (position.LoadingPoint != null) LoadingPoint = position.LoadingPoint.Name;
            if (position.UnloadingPoint != null) UnloadingPoint = position.UnloadingPoint.Name;
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            switch (DataAction)
            {
                case DataAction.Add:
                    break;
                case DataAction.Update:
                    break;
            }
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // This path shows the warning dialog on failure, unlike the date setters.
            ParcelDatesValid = ValidateParcelDates();
            return ParcelDatesValid;
        }

        /// <summary>
        /// Returns true when both dates are empty, or when loading is strictly before unloading
        /// and, if a transport is set, both dates fall inside its window.
        /// </summary>
        private bool ValidateParcelDates(bool showAlert = true)
        {
            if (!EditObject.LoadingDate.HasValue && !EditObject.UnloadingDate.HasValue) return true;

            // With only one date set, the lifted comparison with null is false, so this falls
            // through. The && then short-circuits at the next check before the transport is
            // touched.
            if (EditObject.LoadingDate < EditObject.UnloadingDate && EditObject.Transport == null) return true;

            // Example: for a transport running 1–10 March, loading on the 2nd and unloading on the
            // 9th passes. Unloading on the 11th fails, and so do equal dates.
            if (EditObject.LoadingDate < EditObject.UnloadingDate
                    && EditObject.LoadingDate >= EditObject.Transport.StartDate
                    && EditObject.UnloadingDate <= EditObject.Transport.EndDate)
                return true;

            // The alert appears only when requested; the result is false either way.
            if (showAlert)
            {
                var dialogParameters = new DialogParameters();
                dialogParameters.Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Warning");
                dialogParameters.Content = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ParcelDatesTransportWarning");
                RadWindow.Alert(dialogParameters);
            }
            return false;
        }
    }
}
