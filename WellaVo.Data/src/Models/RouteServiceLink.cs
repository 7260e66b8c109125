/*
 * A data model linking a route to a service item, with quantity, buy and sell prices and a VAT
 * rate. It holds both foreign key ids and the matching navigation objects. The navigations and
 * audit fields are excluded from JSON. Each setter returns early on an unchanged value and
 * otherwise raises PropertyChanged with the property's name. ToString prints only the scalar
 * values. Event subscriptions use the same lock-free compare-and-swap pattern as the other models.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class RouteServiceLink : EntityBase, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The database assigns this on insert, so it stays 0 until the row is saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged("Id");
            }
        }
        private int _id;

        /// <summary>
        /// RouteId and Route describe the same relation; setting one here does not update the
        /// other.
        /// </summary>
        [Required]
        public int RouteId
        {
            get { return _routeId; }
            set
            {
                if (_routeId == value)
                {
                    return;
                }

                _routeId = value;
                OnPropertyChanged("RouteId");
            }
        }
        private int _routeId;

        /// <summary>
        /// JsonIgnore keeps the linked route out of JSON in both directions, so serialized output
        /// carries only RouteId.
        /// </summary>
        [JsonIgnore]
        public virtual Route Route
        {
            get { return _route; }
            set
            {
                // Uses static object.Equals, so Route's own equality decides; two null values
                // compare equal and raise nothing.
                if (Equals(_route, value))
                    return ;
                _route = value;
                OnPropertyChanged("Route");
            }
        }
        private Route _route;

        [Required]
        public int ServiceId
        {
            get { return _serviceId; }
            set
            {
                if (_serviceId == value)
                {
                    return;
                }

                _serviceId = value;
                OnPropertyChanged("ServiceId");
            }
        }
        private int _serviceId;

        [JsonIgnore]
        public virtual Item Service
        {
            get { return _service; }
            set
            {
                if (Equals(_service, value))
                    return ;
                _service = value;
                OnPropertyChanged("Service");
            }
        }
        private Item _service;

        /// <summary>
        /// Decimal equality ignores scale: with 1.0 stored, setting 1.00 returns early, no event
        /// fires, and the stored value keeps its old scale.
        /// </summary>
        [Required]
        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity == value)
                {
                    return;
                }

                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }
        private decimal _quantity;

        [Required]
        public decimal BuyPrice
        {
            get { return _buyPrice; }
            set
            {
                if (_buyPrice == value)
                {
                    return;
                }

                _buyPrice = value;
                OnPropertyChanged("BuyPrice");
            }
        }
        private decimal _buyPrice;

        [Required]
        public decimal SellPrice
        {
            get { return _sellPrice; }
            set
            {
                if (_sellPrice == value)
                {
                    return;
                }

                _sellPrice = value;
                OnPropertyChanged("SellPrice");
            }
        }
        private decimal _sellPrice;

        /// <summary>
        /// Required on a nullable decimal makes validation fail when the value is null, even though
        /// the type allows null.
        /// </summary>
        [Required]
        public decimal? VatRateValue
        {
            get { return _vatRateValue; }
            set
            {
                // The lifted == treats null == null as true and null == 0 as false, so moving from
                // null to 0 raises the event.
                if (_vatRateValue == value)
                {
                    return;
                }

                _vatRateValue = value;
                OnPropertyChanged("VatRateValue");
            }
        }
        private decimal? _vatRateValue;

        /// <summary>
        /// Computed means Entity Framework reads this back from the database instead of writing it,
        /// and JsonIgnore also keeps it out of JSON.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        [JsonIgnore]
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                    return;

                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }
        private string _modifyUser;

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [JsonIgnore]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (Nullable.Equals(_modifyDate, value)) return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        private DateTime? _modifyDate;

        #endregion

        #region Contructor

        public RouteServiceLink() { }

        #endregion

        #region Overrides

        /// <summary>
        /// Builds a single line in a fixed order; with Id 5, RouteId 2, ServiceId 7, Quantity 1.5,
        /// BuyPrice 10, SellPrice 12.5 and no VAT it gives "Id:5, RouteId:2, ServiceId:7,
        /// Quantity:1.5, BuyPrice:10, SellPrice:12.5, VatRateValue:null". Decimals use
        /// current-culture formatting, and neither navigation property is read.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("Id:" + Id.ToString() + ", ");
            sb.Append("RouteId:" + RouteId.ToString() + ", ");
            sb.Append("ServiceId:" + ServiceId.ToString() + ", ");
            sb.Append("Quantity:" + Quantity.ToString() + ", ");
            sb.Append("BuyPrice:" + BuyPrice.ToString() + ", ");
            sb.Append("SellPrice:" + SellPrice.ToString() + ", ");
            sb.Append("VatRateValue:" + (VatRateValue.HasValue ? VatRateValue.Value.ToString() : "null"));
            return sb.ToString();
        }

        #endregion

        #region INotifyPropertyChanged Members

        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Retries Delegate.Combine until CompareExchange confirms the field still held the
            // delegate it read, so concurrent subscribes are not lost.
            add
            {
                var handler = _propertyChanged;
                PropertyChangedEventHandler oldHandler;
                do
                {
                    oldHandler = handler;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                var handler = _propertyChanged;
                PropertyChangedEventHandler oldHandler;
                do
                {
                    oldHandler = handler;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        /// <summary>
        /// Reads the field once into a local so the null check and the call both see the same
        /// delegate.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = _propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
