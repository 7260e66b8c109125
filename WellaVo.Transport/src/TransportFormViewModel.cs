/*
 * Drives a form that creates, edits or deletes one transport, with its truck, trailer, drivers and
 * loading points. InitModel must run first: it loads the data, fills the idle truck and trailer
 * lists through raw SQL and sets EditObject. For a new transport it builds the entity and draws a
 * number; otherwise it picks the stored one and reads the loading date range of its parcels. The
 * date properties write through to EditObject and re-run ValidateDates against that range.
 * SaveChanges draws the final number for a new transport and retries the save once if it fails.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;

namespace WellaVo.Transport
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so every open form has its own
    /// EditObject, lists and parcel date bounds.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TransportFormViewModel : FormViewModelBase<Data.Models.Transport>
    {
        /// <summary>
        /// Resolved once per instance; CheckForMandatoryData adds it to NotificationMessages when
        /// no loading point is loaded.
        /// </summary>
        private string loadingPointsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LoadingPointsRequiredNotificationMessage");
        /// <summary>
        /// The category id is placed at the {1} placeholder, and only vehicles owned by the company
        /// set up in the setup table are returned. The transport column is placed at {0}: a vehicle
        /// on a transport that has not ended yet, or on the edited transport (@p0), is left out.
        /// </summary>
        private const string IdleVehicleQuery = "select * from VehicleDetail where CategoryId = {1} AND OwnerId = (select value from setup where Name = 'CompanyId') AND Id not in (select {0} from Transport where {0} is not null AND (EndDate > getdate() OR Id = @p0))";
        /// <summary>
        /// Earliest parcel loading date and latest unloading date for the edited transport, set
        /// only in Edit mode; while null, ValidateDates skips that bound.
        /// </summary>
        private DateTime? parcelMinLoadingDate;
        private DateTime? parcelMaxUnloadingDate;

        /// <summary>
        /// Trucks offered for selection, filled by IdleVehicleQuery in InitModel; in Add or Edit
        /// mode the transport's current truck is appended.
        /// </summary>
        private List<VehicleDetail> _idleTruck;

        public List<VehicleDetail> IdleTruck
        {
            get { return _idleTruck; }
            set
            {
                if (Equals(_idleTruck, value)) return;
                _idleTruck = value;
                OnPropertyChanged();
            }
        }

        private List<VehicleDetail> _idleTrailer;

        public List<VehicleDetail> IdleTrailer
        {
            get { return _idleTrailer; }
            set
            {
                if (Equals(_idleTrailer, value)) return;
                _idleTrailer = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<DriverTransportDetail> _driverList;

        public ObservableCollection<DriverTransportDetail> DriverList
        {
            get { return _driverList; }
            set
            {
                if (Equals(_driverList, value)) return;
                _driverList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Add mode always enables the grid; Edit mode enables it only while the transport's end
        /// date is still in the future; every other action disables it.
        /// </summary>
        public bool IsMainGridEnabled
        {
            get
            {
                return (DataAction == DataAction.Add) || (DataAction == DataAction.Edit && EditObject.EndDate > DateTime.Now);
            }
        }

        /// <summary>
        /// Bound to DbContext.LoadingPoint.Local, which holds every loaded loading point and is not
        /// filtered by transport.
        /// </summary>
        private ObservableCollection<LoadingPoint> _loadingPoints;

        public ObservableCollection<LoadingPoint> LoadingPoints
        {
            get { return _loadingPoints; }
            set
            {
                if (Equals(_loadingPoints, value)) return;
                _loadingPoints = value;
                OnPropertyChanged();
            }
        }

        private bool _areDatesValid;

        public bool AreDatesValid
        {
            get { return _areDatesValid; }
            set
            {
                if (_areDatesValid == value) return;
                _areDatesValid = value;
                OnPropertyChanged();
            }
        }

        private string _driver1Text;

        public string Driver1Text
        {
            get { return _driver1Text; }
            set
            {
                if (string.Equals(_driver1Text, value, StringComparison.Ordinal)) return;
                _driver1Text = value;
                OnPropertyChanged();
            }
        }

        private string _driver2Text;

        public string Driver2Text
        {
            get { return _driver2Text; }
            set
            {
                if (string.Equals(_driver2Text, value, StringComparison.Ordinal)) return;
                _driver2Text = value;
                OnPropertyChanged();
            }
        }

        private string _transportHeader;

        public string TransportHeader
        {
            get { return _transportHeader; }
            set
            {
                if (string.Equals(_transportHeader, value, StringComparison.Ordinal)) return;
                _transportHeader = value;
                OnPropertyChanged();
            }
        }

        private string _errorMessage;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (string.Equals(_errorMessage, value, StringComparison.Ordinal)) return;
                _errorMessage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reads and writes EditObject.StartDate directly; each real change re-runs ValidateDates
        /// so AreDatesValid follows the edit.
        /// </summary>
        public DateTime StartDate
        {
            get { return EditObject.StartDate; }
            set
            {
                // Setting the same value returns early without validating again.
                if (StartDate == value)
                {
                    return;
                }
                DateTime startDate = DateTime.Today;
                SetProperty(ref startDate, value);
                EditObject.StartDate = value;
                ValidateDates();
            }
        }

        public DateTime EndDate
        {
            get { return EditObject.EndDate; }
            set
            {
                if (EndDate == value)
                {
                    return;
                }
                DateTime endDate = DateTime.Today;
                SetProperty(ref endDate, value);
                EditObject.EndDate = value;
                ValidateDates();
            }
        }

        /// <summary>
        /// Number setup, SQL queries, loads and EditObject selection all run here, so the bindings
        /// must not be read before this finishes.
        /// </summary>
        public override void InitModel()
        {
            DialogResult = false;
            AreDatesValid = true;
            SetTexts();
            ErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidTransportDates");

            // Loads all transports so the Local lookup for the edited one in Edit or Delete mode
            // can find it.
            DbContext.Transport.Load();
            DbContext.LoadingPoint.Load();
            LoadingPoints = DbContext.LoadingPoint.Local;

            // The warehouse category becomes the TypeId of a new transport; the truck and trailer
            // category ids filter the idle vehicle queries.
            Category warehouseCategory = CategoryEnums.GetCategory(CategoryTypeEnum.Warehouse, (int)WarehouseEnum.Croatia);
            Category truckCategory = CategoryEnums.GetCategory(CategoryTypeEnum.VehicleType, (int)VehicleCategoryEnum.Truck);
            Category trailerCategory = CategoryEnums.GetCategory(CategoryTypeEnum.VehicleType, (int)VehicleCategoryEnum.Trailer);

            // For example, {0} becomes TruckId and {1} the truck category id, while EditObjectId
            // is passed as @p0.
            string query = string.Format(IdleVehicleQuery, "TruckId", truckCategory.Id);
            IdleTruck = new List<VehicleDetail>(DbContext.Database.SqlQuery<VehicleDetail>(query, EditObjectId));
            
            query = string.Format(IdleVehicleQuery, "TrailerId", trailerCategory.Id);
            IdleTrailer = new List<VehicleDetail>(DbContext.Database.SqlQuery<VehicleDetail>(query, EditObjectId));

            if (DataAction == DataAction.Add)
            {
                string number = null;
                try
                {
                    number = Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "Transport", true);
                }
                catch (Exception e)
                {
                    string message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoNumberSeriesDefined");
                    throw new Exception(string.Format(message, "Transport"), e);
                }
                var company = DbContext.GetCurrentCompany();
                // A new transport spans today to tomorrow, so StartDate is before EndDate and the
                // dates pass validation at first.
                EditObject = new Data.Models.Transport
                {
                    CompanyId = company.Id,
                    StartDate = DateTime.Today,
                    EndDate = DateTime.Today.AddDays(1),
                    TypeId = warehouseCategory.Id,
                    No = number,
                };
            }
            else
            {
                EditObject =
                    DbContext.Transport.Local.SingleOrDefault(x => x.Id == EditObjectId);

                // Loads only the two assigned vehicles so the Local lookups below can find them.
                DbContext.VehicleDetail.Where(x => x.Id == EditObject.TruckId || x.Id == EditObject.TrailerId).Load();

                if (EditObject.TruckId != null)
                {
                    VehicleDetail truck = DbContext.VehicleDetail.Local.SingleOrDefault(x =>
                        x.Id == EditObject.TruckId);
                    // The query leaves out the edited transport's own truck, so it is added back
                    // to keep the current choice in the list.
                    IdleTruck.Add(truck);
                }

                if (EditObject.TrailerId != null)
                {
                    VehicleDetail trailer = DbContext.VehicleDetail.Local.SingleOrDefault(x =>
                        x.Id == EditObject.TrailerId);
                    IdleTrailer.Add(trailer);
                }
            }

            if (DataAction == DataAction.Edit)
            {
                // Only the parcels of this transport are loaded, so Min and Max over Local give
                // the range the transport dates must cover.
                DbContext.Parcel.Where(x => x.TransportId == EditObject.Id).Load();
                parcelMinLoadingDate = DbContext.Parcel.Local.Min(x => x.LoadingDate);
                parcelMaxUnloadingDate = DbContext.Parcel.Local.Max(x => x.UnloadingDate);
            }

            // Keeps driver details with no transport, those starting in the future, and those of
            // the transport's two drivers, so the current drivers stay selectable.
            DbContext.DriverTransportDetail
                .Where(x => (x.TransportId == null) ||
                            ((x.TransportId != null) &&
                             (x.StartDate > DateTime.Now)) ||
                            (x.DriverId == EditObject.Driver1Id) || (x.DriverId == EditObject.Driver2Id))
                .Load();

            DriverList = DbContext.DriverTransportDetail.Local;

            // Shows the localized word for transport, then the number; for a new transport the
            // number is drawn again when saving.
            TransportHeader = $"{LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Transport")}: {EditObject.No}";
        }

        public override void CheckForMandatoryData()
        {
            if (!LoadingPoints.Any())
                NotificationMessages.Add(loadingPointsRequiredNotificationMessage);
        }

        /// <summary>
        /// DialogResult is set before saving; if the save throws, it stays true.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;

            if (DataAction == DataAction.Add)
            {
                bool saved = false, error = false;
                // The entity is added once, outside the loop, so a retry saves the same object
                // with a new number.
                DbContext.Transport.Add(EditObject);
                // Each pass draws a fresh number before saving. If a save throws, the next pass
                // asks the number series for a number with the error flag set; if that save throws
                // as well, the exception is rethrown.
                do
                {
                    try 
                    {
                        EditObject.No = WellaVo.Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(true, error, DbContext, "Transport", true);
                        base.SaveChanges();
                        // A successful save clears the flag and ends the loop; the catch sets it
                        // to run one more pass.
                        saved = false;
                    }
                    catch
                    {
                        if (error)
                            throw;
                        error = saved = true;
                    }
                } while (saved);
            }
            else
            {
                // Edit mode only saves the tracked changes; Delete mode first removes the entity.
                if (DataAction == DataAction.Delete)
                    DbContext.Transport.Remove(EditObject);
                base.SaveChanges();
            }
        }

        /// <summary>
        /// Entity validation runs first, and the dates are checked only when it passes; if it
        /// fails, AreDatesValid keeps its old value, but the result is false anyway.
        /// </summary>
        protected override bool IsModelValid()
        {
            var result = DbContext.Entry(EditObject).GetValidationResult();
            if (result.IsValid)
                ValidateDates();

            return result.IsValid && AreDatesValid;
        }

        /// <summary>
        /// The {1} and {2} are literal numbers inside the interpolation, so the labels read like
        /// the localized word for driver, then 1 or 2.
        /// </summary>
        private void SetTexts()
        {
            Driver1Text = $"{LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Driver")} {1}";
            Driver2Text = $"{LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Driver")} {2}";
        }

        /// <summary>
        /// With parcels loading on 5 March and unloading on 8 March, dates from 4 March to 9 March
        /// pass, but a start of 6 March fails. A start equal to the end also fails, since the start
        /// must come strictly before the end.
        /// </summary>
        private void ValidateDates()
        {
            if (parcelMinLoadingDate == null || EditObject.StartDate <= parcelMinLoadingDate)
            {
                if (parcelMaxUnloadingDate == null || EditObject.EndDate >= parcelMaxUnloadingDate)
                {
                    if (EditObject.StartDate < EditObject.EndDate)
                    {
                        AreDatesValid = true;
                        return;
                    }
                }
            }
            AreDatesValid = false;
        }
    }
}
