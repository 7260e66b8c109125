using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.ResourceLoader;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WPFLocalizeExtension.Extensions;
using System.Collections.ObjectModel;
using Microsoft.Practices.ServiceLocation;
using System.Transactions;

namespace WellaVo.ServicesDone
{
    /// <summary>
    /// A new instance is created for each import, so every form gets its own view model and its own
    /// DbContext state.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ServiceRenderedFormViewModel : FormViewModelBase<ServiceRendered>
    {
        /// <summary>
        /// The current category for services
        /// </summary>
        public Category serviceCat = CategoryEnums.GetCategory(CategoryTypeEnum.PriceListType, 1);
        
        /// <summary>
        /// Services
        /// as it is a MasterDetail view then we need grid data source
        /// </summary>
        private ObservableCollection<ServiceRenderedServiceDetail> _serviceDetails;
        /// <summary>
        /// Gets or sets the services.
        /// </summary>
        /// <value>
        /// The services.
        /// </value>
        public ObservableCollection<ServiceRenderedServiceDetail> Services
        {
            get
            {
                return _serviceDetails;
            }
            set
            {
                if (Equals(_serviceDetails, value))
                {
                    return;
                }

                _serviceDetails = value;
                OnPropertyChanged("Services");
            }
        }

        /// <summary>
        /// Price list details
        /// as it is a MasterDetail view then we need grid data source
        /// </summary>
        private ObservableCollection<ActivePriceListLinesDetail> _priceListDetails;
        /// <summary>
        /// Gets or sets the price list details.
        /// </summary>
        /// <value>
        /// The price list details.
        /// </value>
        public ObservableCollection<ActivePriceListLinesDetail> PriceListDetails
        {
            get
            {
                return _priceListDetails;
            }
            set
            {
                if (Equals(_priceListDetails, value))
                {
                    return;
                }

                _priceListDetails = value;
                OnPropertyChanged("PriceListDetails");
            }
        }

        /// <summary>
        /// Gets the care giver text.
        /// </summary>
        /// <value>
        /// The care giver text.
        /// </value>
        public string CareGiverText
        {
            get
            {
                return ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded ? ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareGiver") : string.Empty;
            }
        }

        /// <summary>
        /// Gets the care recipient text.
        /// </summary>
        /// <value>
        /// The care recipient text.
        /// </value>
        public string CareRecipientText
        {
            get
            {
                return ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded ? ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareRecipient") : string.Empty;
            }
        }

        /// <summary>
        /// Gets the currency code.
        /// </summary>
        /// <value>
        /// The currency code.
        /// </value>
        private string _currencyCode;
        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        /// <value>
        /// The currency code.
        /// </value>
        public string CurrencyCode
        {
            get
            {
                return _currencyCode;
            }
            set
            {
                if (string.Equals(_currencyCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _currencyCode = value;
                OnPropertyChanged("CurrencyCode");
            }
        }

        /// <summary>
        /// Care Recipient
        /// as it is a MasterDetail view then we need grid data source
        /// </summary>
        private ObservableCollection<Company> _careRecipient;
        /// <summary>
        /// Gets or sets the care recipient.
        /// </summary>
        /// <value>
        /// The care recipient.
        /// </value>
        public ObservableCollection<Company> CareRecipient
        {
            get
            {
                return _careRecipient;
            }
            set
            {
                if (Equals(_careRecipient, value))
                {
                    return;
                }

                _careRecipient = value;
                OnPropertyChanged("CareRecipient");
            }
        }

        /// <summary>
        /// Care Giver
        /// as it is a MasterDetail view then we need grid data source
        /// </summary>
        private ObservableCollection<Company> _careGiver;
        /// <summary>
        /// Gets or sets the care giver.
        /// </summary>
        /// <value>
        /// The care giver.
        /// </value>
        public ObservableCollection<Company> CareGiver
        {
            get
            {
                return _careGiver;
            }
            set
            {
                if (Equals(_careGiver, value))
                {
                    return;
                }

                _careGiver = value;
                OnPropertyChanged("CareGiver");
            }
        }

        /// <summary>
        /// Initializes the child model
        /// </summary>
        public override void InitModel()
        {
            int companyId = -1;

            // This starts as false so that closing the form without saving reports no change. Only
            // SaveChanges sets it to true.
            DialogResult = false;

            // Company id
            Int32.TryParse(DbContext.Setup.SingleOrDefault(x => String.Compare(x.Name, "CompanyId", true) == 0).Value, out companyId);   

            //To prevent a StackOverFlow we must Load the collections for binding
            this.DbContext.Company.Where(x => x.IsCareGiver || x.IsCareRecipient || x.Id == companyId).Load();

            // Care giver
            CareGiver = new ObservableCollection<Company>(DbContext.Company.Local.Where(x => x.IsCareGiver || x.Id == companyId));
            CareRecipient = new ObservableCollection<Company>(DbContext.Company.Local.Where(x => x.IsCareRecipient));

            DbContext.ServiceRenderedServiceDetail.Include("VatRate").Load();
            // Local is the context's tracked collection, so the grid sees entities as the context
            // loads or adds them.
            Services = DbContext.ServiceRenderedServiceDetail.Local;

            if (DataAction == DataAction.New)
            {
                EditObject = new ServiceRendered
                {
                    StartTime = DateTime.Today,
                    EndTime = DateTime.Today.AddHours(1)
                };
            }
            else
            {
                // Single throws if the row for EditObjectId no longer exists.
                EditObject = DbContext.ServiceRendered
                    .Single(x => x.Id == EditObjectId);
            }

            //To prevent a StackOverFlow we must Load the collections for binding
            this.DbContext.ActivePriceListLinesDetail.Where(x => x.PriceListType == serviceCat.Id).Load();
            // Only lines of the services price list category (serviceCat) are loaded, so the
            // lookup in ApplyMinimumQuantityAndRoundings finds nothing for other items.
            PriceListDetails = DbContext.ActivePriceListLinesDetail.Local;
        }

        /// <summary>
        /// notification messages for mandatory data
        /// </summary>
        private string servicesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ServicesRequiredNotificationMessage");
        private string careGiverRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CareGiverRequiredNotificationMessage");
        private string careRecipientRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CareRecipientRequiredNotificationMessage");
        /// <summary>
        /// Checks for mandatory data and fills NotificationMessages
        /// </summary>
        public override void CheckForMandatoryData()
        {
            if (!Services.Any())
            {
                NotificationMessages.Add(servicesRequiredNotificationMessage);
            }

            if (!CareGiver.Any())
            {
                NotificationMessages.Add(careGiverRequiredNotificationMessage);
            }

            if (!CareRecipient.Any())
            {
                NotificationMessages.Add(careRecipientRequiredNotificationMessage);
            }
        }

        /// <summary>
        /// Saves the changes.
        /// </summary>
        public override void SaveChanges()
        {
            // This is set before base.SaveChanges runs, so it stays true even if the save throws.
            DialogResult = true;

            // handle the units
            if (EditObject.ServiceId > 0)
            {   var service = Services.Single(x => x.Id == EditObject.ServiceId);

                EditObject.MeasureUnitId = service.MeasureUnitId;
                // Prices are read from the database functions at save time, so every save, edits
                // included, stamps the prices current at that moment.
                EditObject.SellPrice = DbContext.Database.SqlQuery<decimal>("select dbo.GetCurrentItemSellPrice(@p0)", EditObject.ServiceId).First();
                EditObject.BuyPrice = DbContext.Database.SqlQuery<decimal>("select dbo.GetCurrentItemBuyPrice(@p0)", EditObject.ServiceId).First();

                // This resets to 0 first, so a service without a VAT rate does not keep the value
                // left from an earlier save.
                EditObject.VatRateValue = 0;
                if (service.VatRate != null && service.VatRate.Value != null)
                {
                    EditObject.VatRateValue = service.VatRate.Value.Value;
                }

                // minimum quantity and rounding
                if (DataAction != DataAction.Deleted)
                {
                    ApplyMinimumQuantityAndRoundings();
                }
            }

            // database action
            switch (DataAction)
            {
                case DataAction.New:
                    {
                        DbContext.ServiceRendered.Add(EditObject);

                        break;
                    }
                case DataAction.Deleted:
                    {
                        DbContext.ServiceRendered.Remove(EditObject);

                        break;
                    }
            }

            // save them
            base.SaveChanges();
        }

        /// <summary>
        /// Determine if the current model object are valid
        /// </summary>
        /// <returns>
        /// true if the current model is valid; otherwise, false.
        /// </returns>
        protected override bool IsModelValid()
        {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

        /// <summary>
        /// Gets the service price per minute, minimum quantity and rounding
        /// the real duration and end time may be different
        /// </summary>
        private void ApplyMinimumQuantityAndRoundings()
        {
            // price list and minimum quantity
            var service = PriceListDetails.SingleOrDefault(x => x.ItemId == EditObject.ServiceId);
            if (service == null || service.MinQuantityUnitCode == null || service.RoundingUnitCode == null)
            {
                return;
            }

            // Duration must have a value here. Nullable.Value throws otherwise.
            decimal originalDurationTime = (decimal)EditObject.Duration.Value.TotalMinutes;

            // minimum quantity
            string theSmallerMeasureUnit = MeasureUnitConverterHelper.GetTheSmallerMeasureUnit("min", service.MinQuantityUnitCode);
            // rounding
            theSmallerMeasureUnit = MeasureUnitConverterHelper.GetTheSmallerMeasureUnit(theSmallerMeasureUnit, service.RoundingUnitCode);

            // Rounding and minimum are applied only when the price line defines both. Otherwise
            // the user's end time is kept.
            if (!service.RoundingStep.HasValue)
            {
                return;
            }

            if (!service.MinimumQuantity.HasValue)
            {
                return;
            }

            // Step, minimum and duration are all converted to the smaller of minutes, the
            // minimum's unit and the rounding unit, so they can be compared and subtracted in one
            // unit.
            decimal roundingDuration = MeasureUnitConverterHelper.ConvertTo(service.RoundingUnitCode, theSmallerMeasureUnit, (decimal)service.RoundingStep.Value);
            // to apply the min quantity, we need to convert it to minutes and then convert to the "theSmallerMeasureUnit"
            decimal minQuantityDuration = MeasureUnitConverterHelper.ConvertTo(service.MinQuantityUnitCode, theSmallerMeasureUnit, (decimal)service.MinimumQuantity.Value);

            // convert the real duration in minutes
            decimal durationTime = MeasureUnitConverterHelper.ConvertTo("min", theSmallerMeasureUnit, originalDurationTime);

            // A step that truncates to 0 would make the modulo below divide by zero. The end time
            // is then left as entered.
            if (roundingDuration == decimal.Zero || (int)roundingDuration == 0)
            {
                return;
            }

            // apply the min duration
            if (minQuantityDuration > durationTime)
            {
                EditObject.EndTime = EditObject.StartTime.Add(new TimeSpan(0, (int)MeasureUnitConverterHelper.ConvertTo(theSmallerMeasureUnit, "min", minQuantityDuration), 0));
                return;
            }

            // apply the rounding
            int remainderTime = (int)(durationTime - minQuantityDuration) % (int)roundingDuration;
            if (remainderTime > 0)
            {
                // This rounds up to the next step. Example in minutes: minimum 30, step 15,
                // duration 50 gives remainder (50-30)%15=5, so 50-(5-15)=60 and the end time is
                // start+60.
                durationTime -= remainderTime - roundingDuration;
            }

            // Converted back to minutes. Whole minutes only; any fraction of a minute is dropped.
            EditObject.EndTime = EditObject.StartTime.Add(new TimeSpan(0, (int)MeasureUnitConverterHelper.ConvertTo(theSmallerMeasureUnit, "min", durationTime), 0));
        }
    }
}
