/*
 * Holds one route record as a change-notifying entity. Each property setter compares the incoming
 * value with its backing field and returns early when they are equal; otherwise it stores the
 * value and calls OnPropertyChanged with the property's name. OnPropertyChanged reads the private
 * delegate field that the PropertyChanged event's explicit add and remove accessors maintain. Data
 * annotations mark the store-generated key, the required fields and the store-computed audit
 * columns, and JsonIgnore keeps the related-entity properties out of JSON. ToString flattens most
 * fields and the service links into one text line.
 */
namespace WellaVo.Data.Models
{
    #region Namespace Using
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Newtonsoft.Json;
    #endregion

    /// <summary>
    /// Route Entity 
    /// </summary>
    public class Route : EntityBase, INotifyPropertyChanged
    {
        #region Property Members

        /// <summary>
        /// Backing value for the key. Because Id carries DatabaseGenerated(Identity), the store
        /// assigns it on insert, so a new unsaved instance keeps the int default of 0.
        /// </summary>
        private int _id;

        /// <summary>
        /// Text identifier for the route. The Required attribute on No means validation rejects
        /// null, and by the default attribute rules an empty string as well.
        /// </summary>
        private string _no;

        private DateTime? _clientPickUpTime;

        /// <summary>
        /// Driver-side total. Being a non-nullable decimal, it reads 0 rather than null until set,
        /// so Required cannot tell "never set" from zero.
        /// </summary>
        private decimal _driverTotalPrice;

        /// <summary>
        /// Dispatcher-side total, kept apart from the driver total. Like that field it defaults to
        /// 0 and is also Required.
        /// </summary>
        private decimal _dispacherTotalPrice;

        /// <summary>
        /// Foreign key that pairs with _numberPlate. The setters here do not keep the id and the
        /// navigation object in step with each other.
        /// </summary>
        private int? _numberPlateId;

        private NumberPlate _numberPlate;

        /// <summary>
        /// Nullable foreign key for Invoice. A null value means the route has no invoice reference.
        /// </summary>
        private int? _invoiceId;

        private Invoice _invoice;

        private string _clientName;

        /// <summary>
        /// Nullable foreign key for Client, stored next to the free-text _clientName. Neither
        /// setter updates the other.
        /// </summary>
        private int? _clientId;

        private decimal? _distance;

        private Company _client;

        private string _notes;

        private DateTime? _routeEndTime;

        /// <summary>
        /// Plain bool flag. It defaults to false, so a new route counts as not cancelled.
        /// </summary>
        private bool _cancelled;

        /// <summary>
        /// Coordinates are nullable doubles, each settable on its own. A pickup may therefore hold
        /// a latitude without a longitude.
        /// </summary>
        private double? _pickupLatitude;

        private double? _pickupLongitude;

        private double? _destinationLatitude;

        private double? _destinationLongitude;

        private string _pickupAddressText;

        private string _destinationAddressText;

        /// <summary>
        /// Starts null because no constructor creates it. Readers such as ToString must check for
        /// null before counting or indexing.
        /// </summary>
        private ObservableCollection<RouteServiceLink> _routeServiceLink;

        private string _modifyUser;

        private DateTime? _modifyDate;

        /// <summary>
        /// Raises when a property value is changing.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler propertyChangedEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value of Id
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int Id
        {
            get
            {
                return this._id;
            }

            set
            {
                // Early return keeps notifications to real changes only. For example, assigning 5
                // twice raises one event for the first assignment and none for the second.
                if (this._id == value)
                {
                    return;
                }

                this._id = value;
                // The name passed must match the property name exactly, because listeners match on
                // this string. A typo would silently stop updates for that property.
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the value of No
        /// </summary>
        [Required]
        public string No
        {
            get
            {
                return this._no;
            }

            set
            {
                // Ordinal comparison is case-sensitive and culture-free, so "r1" to "R1" raises an
                // event. Null against null counts as equal, while null against "" does not.
                if (string.Equals(this._no, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._no = value;
                this.OnPropertyChanged("No");
            }
        }

        /// <summary>
        /// Gets or sets the value of ClientPickUpTime
        /// </summary>
        public DateTime? ClientPickUpTime
        {
            get
            {
                return this._clientPickUpTime;
            }

            set
            {
                // Nullable.Equals treats two nulls as equal and null against a value as unequal.
                // Otherwise it compares the underlying DateTime values.
                if (System.Nullable.Equals(this._clientPickUpTime, value))
                {
                    return;
                }

                this._clientPickUpTime = value;
                this.OnPropertyChanged("ClientPickUpTime");
            }
        }

        /// <summary>
        /// Gets or sets the value of DriverTotalPrice
        /// </summary>
        [Required]
        public decimal DriverTotalPrice
        {
            get
            {
                return this._driverTotalPrice;
            }

            set
            {
                // Decimal equality is by numeric value, not by scale. Replacing 1.0m with 1.00m
                // therefore counts as no change: no event fires and the stored value keeps its old
                // scale.
                if (EqualityComparer<decimal>.Default.Equals(this._driverTotalPrice, value))
                {
                    return;
                }

                this._driverTotalPrice = value;
                this.OnPropertyChanged("DriverTotalPrice");
            }
        }

        /// <summary>
        /// Gets or sets the value of DispacherTotalPrice
        /// </summary>
        [Required]
        public decimal DispacherTotalPrice
        {
            get
            {
                return this._dispacherTotalPrice;
            }

            set
            {
                // Same value-based decimal check as DriverTotalPrice. It is applied to the
                // dispatcher total.
                if (EqualityComparer<decimal>.Default.Equals(this._dispacherTotalPrice, value))
                {
                    return;
                }

                this._dispacherTotalPrice = value;
                this.OnPropertyChanged("DispacherTotalPrice");
            }
        }

        /// <summary>
        /// Gets or sets the value of NumberPlateId
        /// </summary>
        public int? NumberPlateId
        {
            get
            {
                return this._numberPlateId;
            }

            set
            {
                // A null to null assignment raises nothing. Going from 3 to null raises
                // "NumberPlateId" once.
                if (System.Nullable.Equals(this._numberPlateId, value))
                {
                    return;
                }

                this._numberPlateId = value;
                this.OnPropertyChanged("NumberPlateId");
            }
        }

        /// <summary>
        /// Gets or sets the value of NumberPlate
        /// </summary>
        [JsonIgnore]
        public virtual NumberPlate NumberPlate
        {
            get
            {
                return this._numberPlate;
            }

            set
            {
                // object.Equals returns true for the same reference or two nulls. Otherwise it
                // defers to the instance's own Equals, so whether two distinct plate objects count
                // as equal depends on that type.
                if (object.Equals(this._numberPlate, value))
                {
                    return;
                }

                this._numberPlate = value;
                this.OnPropertyChanged("NumberPlate");
            }
        }

        /// <summary>
        /// Gets or sets the value of InvoiceId
        /// </summary>
        public int? InvoiceId
        {
            get
            {
                return this._invoiceId;
            }

            set
            {
                // Same nullable check as the other foreign keys. Clearing the invoice reference to
                // null raises one event.
                if (System.Nullable.Equals(this._invoiceId, value))
                {
                    return;
                }

                this._invoiceId = value;
                this.OnPropertyChanged("InvoiceId");
            }
        }

        /// <summary>
        /// Gets or sets the value of Invoice
        /// </summary>
        [JsonIgnore]
        public virtual Invoice Invoice
        {
            get
            {
                return this._invoice;
            }

            set
            {
                // Setting the navigation object leaves InvoiceId unchanged. Callers that need both
                // to agree must set each one.
                if (object.Equals(this._invoice, value))
                {
                    return;
                }

                this._invoice = value;
                this.OnPropertyChanged("Invoice");
            }
        }

        /// <summary>
        /// Gets or sets the value of ClientName
        /// </summary>
        public string ClientName
        {
            get
            {
                return this._clientName;
            }

            set
            {
                // Ordinal check again, so a change that only differs in letter case still
                // notifies.
                if (string.Equals(this._clientName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._clientName = value;
                this.OnPropertyChanged("ClientName");
            }
        }

        /// <summary>
        /// Gets or sets the value of ClientId
        /// </summary>
        public int? ClientId
        {
            get
            {
                return this._clientId;
            }

            set
            {
                // Changing only ClientId does not touch ClientName or Client. Each raises its own
                // event only when set directly.
                if (System.Nullable.Equals(this._clientId, value))
                {
                    return;
                }

                this._clientId = value;
                this.OnPropertyChanged("ClientId");
            }
        }

        /// <summary>
        /// Gets or sets the value of Distance
        /// </summary>
        public decimal? Distance
        {
            get
            {
                return this._distance;
            }

            set
            {
                // Decimal comparison through Nullable.Equals is also by value. A distance of 12.5m
                // replaced by 12.50m raises nothing.
                if (System.Nullable.Equals(this._distance, value))
                {
                    return;
                }

                this._distance = value;
                this.OnPropertyChanged("Distance");
            }
        }

        /// <summary>
        /// Gets or sets the value of Client
        /// </summary>
        [JsonIgnore]
        public virtual Company Client
        {
            get
            {
                return this._client;
            }

            set
            {
                // Reference or overridden-Equals comparison, as with NumberPlate.
                if (object.Equals(this._client, value))
                {
                    return;
                }

                this._client = value;
                this.OnPropertyChanged("Client");
            }
        }

        /// <summary>
        /// Gets or sets the value of Notes
        /// </summary>
        public string Notes
        {
            get
            {
                return this._notes;
            }

            set
            {
                if (string.Equals(this._notes, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._notes = value;
                this.OnPropertyChanged("Notes");
            }
        }

        /// <summary>
        /// Gets or sets the value of RouteEndTime
        /// </summary>
        public DateTime? RouteEndTime
        {
            get
            {
                return this._routeEndTime;
            }

            set
            {
                // The end time can be set independently of ClientPickUpTime, and no ordering
                // between the two is checked.
                if (System.Nullable.Equals(this._routeEndTime, value))
                {
                    return;
                }

                this._routeEndTime = value;
                this.OnPropertyChanged("RouteEndTime");
            }
        }

        /// <summary>
        /// Gets or sets the value of Cancelled
        /// </summary>
        public bool Cancelled
        {
            get
            {
                return this._cancelled;
            }

            set
            {
                // A bool only has two states, so each real toggle raises exactly one "Cancelled"
                // event.
                if (this._cancelled == value)
                {
                    return;
                }

                this._cancelled = value;
                this.OnPropertyChanged("Cancelled");
            }
        }

        /// <summary>
        /// Gets or sets the value of PickupLatitude
        /// </summary>
        public double? PickupLatitude
        {
            get
            {
                return this._pickupLatitude;
            }

            set
            {
                // Nullable.Equals compares the doubles with double.Equals, which treats NaN as
                // equal to NaN. Assigning NaN twice therefore notifies only once, unlike the ==
                // operator.
                if (System.Nullable.Equals(this._pickupLatitude, value))
                {
                    return;
                }

                this._pickupLatitude = value;
                this.OnPropertyChanged("PickupLatitude");
            }
        }

        /// <summary>
        /// Gets or sets the value of PickupLongitude
        /// </summary>
        public double? PickupLongitude
        {
            get
            {
                return this._pickupLongitude;
            }

            set
            {
                if (System.Nullable.Equals(this._pickupLongitude, value))
                {
                    return;
                }

                this._pickupLongitude = value;
                this.OnPropertyChanged("PickupLongitude");
            }
        }

        /// <summary>
        /// Gets or sets the value of DestinationLatitude
        /// </summary>
        public double? DestinationLatitude
        {
            get
            {
                return this._destinationLatitude;
            }

            set
            {
                if (System.Nullable.Equals(this._destinationLatitude, value))
                {
                    return;
                }

                this._destinationLatitude = value;
                this.OnPropertyChanged("DestinationLatitude");
            }
        }

        /// <summary>
        /// Gets or sets the value of DestinationLongitude
        /// </summary>
        public double? DestinationLongitude
        {
            get
            {
                return this._destinationLongitude;
            }

            set
            {
                // The same equality rule holds for all four coordinate properties. Tiny
                // floating-point differences such as 0.1+0.2 against 0.3 still count as a change.
                if (System.Nullable.Equals(this._destinationLongitude, value))
                {
                    return;
                }

                this._destinationLongitude = value;
                this.OnPropertyChanged("DestinationLongitude");
            }
        }

        /// <summary>
        /// Gets or sets the value of PickupAddressText
        /// </summary>
        public string PickupAddressText
        {
            get
            {
                return this._pickupAddressText;
            }

            set
            {
                // Address texts use the same ordinal rule. Trailing spaces or case differences
                // make a value count as new.
                if (string.Equals(this._pickupAddressText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._pickupAddressText = value;
                this.OnPropertyChanged("PickupAddressText");
            }
        }

        /// <summary>
        /// Gets or sets the value of DestinationAddressText
        /// </summary>
        public string DestinationAddressText
        {
            get
            {
                return this._destinationAddressText;
            }

            set
            {
                if (string.Equals(this._destinationAddressText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._destinationAddressText = value;
                this.OnPropertyChanged("DestinationAddressText");
            }
        }

        /// <summary>
        /// Gets or sets the value of RouteServiceLink
        /// </summary>
        public virtual ObservableCollection<RouteServiceLink> RouteServiceLink
        {
            get
            {
                return this._routeServiceLink;
            }

            set
            {
                // The check looks only at the collection instance. Adding or removing items inside
                // the same ObservableCollection raises no event here, and listeners must use that
                // collection's own CollectionChanged. Assigning a different collection with
                // identical items does raise one.
                if (object.Equals(this._routeServiceLink, value))
                {
                    return;
                }

                this._routeServiceLink = value;
                this.OnPropertyChanged("RouteServiceLink");
            }
        }

        /// <summary>
        /// Gets or sets the value of ModifyUser
        /// </summary>
        [JsonIgnore]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        public string ModifyUser
        {
            get
            {
                return this._modifyUser;
            }

            set
            {
                // ModifyUser is marked Computed, so the store supplies its value and Entity
                // Framework does not write it back. JsonIgnore keeps it out of JSON, and MaxLength
                // caps it at 128 characters for validation and schema.
                if (string.Equals(this._modifyUser, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._modifyUser = value;
                this.OnPropertyChanged("ModifyUser");
            }
        }

        /// <summary>
        /// Gets or sets the value of ModifyDate
        /// </summary>
        [JsonIgnore]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get
            {
                return this._modifyDate;
            }

            set
            {
                // Also store-computed and excluded from JSON. A value set in code is not written
                // back by Entity Framework.
                if (System.Nullable.Equals(this._modifyDate, value))
                {
                    return;
                }

                this._modifyDate = value;
                this.OnPropertyChanged("ModifyDate");
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raises when a property value is changing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Explicit accessors route subscriptions into the private delegate field. That
                // field is marked NonSerialized, so subscribers are not carried along when the
                // entity goes through binary serialization.
                this.propertyChangedEvent += value;
            }

            remove
            {
                this.propertyChangedEvent -= value;
            }
        }

        #endregion

        /// <summary>
        /// Returns string representation for Route
        /// </summary>
        /// <returns>String representation for Route</returns>
        public override string ToString()
        {
            // Builds a diagnostic string in a fixed field order. Nullable values that have no
            // value print as the word "null".
            System.Text.StringBuilder value = new System.Text.StringBuilder(string.Empty);
            value.Append("Id:" + this.Id.ToString() + ", ");
            value.Append("No:" + this.No);
            // Present values are formatted with their parameterless ToString, so dates and numbers
            // follow the current culture. The same route can render differently on machines with
            // different regional settings.
            value.Append("ClientPickUpTime:" + (this.ClientPickUpTime != null ? this.ClientPickUpTime.Value.ToString() : "null") + ", ");
            value.Append("DriverTotalPrice:" + this.DriverTotalPrice.ToString() + ", ");
            value.Append("NumberPlateId:" + (this.NumberPlateId != null ? this.NumberPlateId.Value.ToString() : "null") + ", ");
            value.Append("InvoiceId:" + (this.InvoiceId != null ? this.InvoiceId.Value.ToString() : "null") + ", ");
            value.Append("ClientId:" + (this.ClientId != null ? this.ClientId.Value.ToString() : "null") + ", ");
            value.Append("Notes:" + this.Notes);
            value.Append("Distance:" + (this.Distance != null ? this.Distance.Value.ToString() : "null") + ", ");
            value.Append("Cancelled:" + this.Cancelled.ToString() + ", ");
            value.Append("RouteEndTime:" + (this.RouteEndTime != null ? this.RouteEndTime.Value.ToString() : "null") + ", ");
            value.Append("PickupLatitude:" + (this.PickupLatitude != null ? this.PickupLatitude.Value.ToString() : "null") + ", ");
            value.Append("PickupLongitude:" + (this.PickupLongitude != null ? this.PickupLongitude.Value.ToString() : "null") + ", ");
            value.Append("DestinationLatitude:" + (this.DestinationLatitude != null ? this.DestinationLatitude.Value.ToString() : "null") + ", ");
            value.Append("DestinationLongitude:" + (this.DestinationLongitude != null ? this.DestinationLongitude.Value.ToString() : "null") + ", ");
            value.Append("PickupAddressText:" + this.PickupAddressText);
            value.Append("DestinationAddressText:" + this.DestinationAddressText);
            value.Append("[");
            // A null collection and an empty one both produce "[]".
            if (this.RouteServiceLink != null)
            {
                // Each link's own ToString is wrapped in angle brackets. With two links the tail
                // reads "[<first>,<second>]".
                for (int i = 0; i < this.RouteServiceLink.Count; i++)
                {
                    value.Append("<");
                    value.Append(this.RouteServiceLink[i].ToString());
                    value.Append(">");
                    // The comma goes only between items, so the last one is not followed by a
                    // separator.
                    if (i < this.RouteServiceLink.Count - 1)
                    {
                        value.Append(",");
                    }
                }
            }

            value.Append("]");
            return value.ToString();
        }

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means an unsubscribe on another thread between
            // the null check and the call cannot leave a null reference to invoke.
            PropertyChangedEventHandler handler = this.propertyChangedEvent;
            if (handler != null)
            {
                // Passes this instance as sender and the given name in the event arguments.
                // Handlers run synchronously, in subscription order, inside the setter that
                // changed the value.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
