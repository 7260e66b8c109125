/*
 * An order record mapped to a database table through data-annotation attributes, which also raises
 * PropertyChanged so bound views can follow edits. Every property setter compares the new value
 * with its backing field and returns early when they match, so a notification is raised only when
 * the stored value actually changes. Calculate rebuilds the monetary totals from a collection of
 * order lines, writing each total through its setter so listeners see every intermediate step.
 * Equality and the hash code depend on Id alone.
 */
namespace WellaVo.Data.Models
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.CompilerServices;

    using DataAnnotationsExtensions;

    using Newtonsoft.Json;
    public class Order : EntityBase, IDocuWareDocument, INotifyPropertyChanged
    {
        private int _id;
        private string _no;
        private DateTime _date;
        private decimal _netAmount;
        private int? _buyerId;
        private Company _buyer;
        private DateTime? _emailSendDate;
        private int? _sellerId;
        private Company _seller;
        private string _buyerName;
        private string _sellerName;
        private string _buyerVatNo;
        private string _sellerVatNo;
        private int? _paymentTermsId;
        private PaymentTerms _paymentTerms;
        private int _paymentMethodId;
        private Category _paymentMethod;
        private int _currencyId;
        private Currency _currencyDetail;
        private decimal? _taxable;
        private decimal? _vatAmount;
        private decimal _totalAmount;
        private string _notes;
        private int? _createdById;
        private Employee _createdBy;
        private ObservableCollection<OrderLine> _orderLines;
        private int _orderStatusId;
        private Category _orderStatus;
        private int? _offerId;
        private Offer _offer;
        private string _modifyUser;
        private DateTime? _modifyDate;
        private int? _docuwareDocumentId;
        private bool _isBottomUp;
        private decimal? _totalAmountWithoutDiscount;
        private decimal? _discountAmount;

        /// <summary>
        /// The field target puts NonSerialized on the compiler-generated delegate field behind the
        /// event, so subscribers are not carried along when the object is binary-serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [Key]
        public int Id
        {
            get { return _id; }
            set
            {
                // Id also drives Equals and GetHashCode, so changing it while the order sits in a
                // hash set or dictionary leaves the entry under its old hash.
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged();
            }
        }

        [MaxLength(20)]
        [Required]
        public string No
        {
            get { return _no; }
            set
            {
                // An ordinal comparison treats a case-only change as a real change and raises a
                // notification, while assigning null over null returns early.
                if (string.Equals(_no, value, StringComparison.Ordinal))
                {
                    return;
                }

                _no = value;
                OnPropertyChanged();
            }
        }

        [Required]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                // DateTime.Equals compares ticks only, so a value with the same ticks but a
                // different Kind counts as unchanged and is not stored.
                if (_date.Equals(value))
                {
                    return;
                }

                _date = value;
                OnPropertyChanged();
            }
        }

        public decimal NetAmount
        {
            get { return _netAmount; }
            set
            {
                // Decimal equality compares numeric value and ignores scale, so assigning 1.00m
                // over 1.0m returns early and the stored scale stays 1.0m.
                if (_netAmount.Equals(value))
                {
                    return;
                }

                _netAmount = value;
                OnPropertyChanged();
            }
        }

        public int? BuyerId
        {
            get { return _buyerId; }
            set
            {
                if (_buyerId == value)
                {
                    return;
                }

                _buyerId = value;
                OnPropertyChanged();
            }
        }

        public virtual Company Buyer
        {
            get { return _buyer; }
            set
            {
                // The static object.Equals handles null on either side and otherwise calls the
                // current value's own Equals, so what counts as the same buyer depends on how
                // Company defines equality.
                if (Equals(_buyer, value))
                {
                    return;
                }

                _buyer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// JsonIgnore keeps this value out of Newtonsoft.Json output and ignores it on input.
        /// </summary>
        [JsonIgnore]
        public DateTime? EmailSendDate
        {
            get { return _emailSendDate; }
            set
            {
                if (_emailSendDate == value)
                {
                    return;
                }

                _emailSendDate = value;
                // SentToEmail is derived from this field and has no setter, so its notification is
                // raised here; without it, bindings to SentToEmail would not refresh when the send
                // date changes.
                OnPropertyChanged("SentToEmail");
                OnPropertyChanged();
            }
        }

        public int? SellerId
        {
            get { return _sellerId; }
            set
            {
                if (_sellerId == value)
                {
                    return;
                }

                _sellerId = value;
                OnPropertyChanged();
            }
        }

        public virtual Company Seller
        {
            get { return _seller; }
            set
            {
                if (Equals(_seller, value))
                {
                    return;
                }

                _seller = value;
                OnPropertyChanged();
            }
        }

        [MaxLength(128)]
        public string BuyerName
        {
            get { return _buyerName; }
            set
            {
                if (string.Equals(_buyerName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _buyerName = value;
                OnPropertyChanged();
            }
        }

        [MaxLength(128)]
        public string SellerName
        {
            get { return _sellerName; }
            set
            {
                if (string.Equals(_sellerName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sellerName = value;
                OnPropertyChanged();
            }
        }

        public string BuyerVatNo
        {
            get { return _buyerVatNo; }
            set
            {
                if (string.Equals(_buyerVatNo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _buyerVatNo = value;
                OnPropertyChanged();
            }
        }

        public string SellerVatNo
        {
            get { return _sellerVatNo; }
            set
            {
                if (string.Equals(_sellerVatNo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _sellerVatNo = value;
                OnPropertyChanged();
            }
        }

        public int? PaymentTermsId
        {
            get { return _paymentTermsId; }
            set
            {
                if (_paymentTermsId == value)
                {
                    return;
                }

                _paymentTermsId = value;
                OnPropertyChanged();
            }
        }

        public virtual PaymentTerms PaymentTerms
        {
            get { return _paymentTerms; }
            set
            {
                if (Equals(_paymentTerms, value))
                {
                    return;
                }

                _paymentTerms = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Required alone never fails on a non-nullable int, so Min(1) is what rejects the default
        /// 0; a positive method id must be set before validation passes.
        /// </summary>
        [Min(1)]
        [Required]
        public int PaymentMethodId
        {
            get { return _paymentMethodId; }
            set
            {
                if (_paymentMethodId == value)
                {
                    return;
                }

                _paymentMethodId = value;
                OnPropertyChanged();
            }
        }

        public virtual Category PaymentMethod
        {
            get { return _paymentMethod; }
            set
            {
                if (Equals(_paymentMethod, value))
                {
                    return;
                }

                _paymentMethod = value;
                OnPropertyChanged();
            }
        }

        [Required]
        public int CurrencyId
        {
            get { return _currencyId; }
            set
            {
                if (_currencyId == value)
                {
                    return;
                }

                _currencyId = value;
                OnPropertyChanged();
            }
        }

        public virtual Currency CurrencyDetail
        {
            get { return _currencyDetail; }
            set
            {
                if (Equals(_currencyDetail, value))
                {
                    return;
                }

                _currencyDetail = value;
                OnPropertyChanged();
            }
        }

        public decimal? Taxable
        {
            get { return _taxable; }
            set
            {
                // Nullable equality treats null and null as equal but null and 0 as different, so
                // Calculate's reset from null to zero raises a notification.
                if (_taxable.Equals(value))
                {
                    return;
                }

                _taxable = value;
                OnPropertyChanged();
            }
        }

        public decimal? VatAmount
        {
            get { return _vatAmount; }
            set
            {
                if (_vatAmount.Equals(value))
                {
                    return;
                }

                _vatAmount = value;
                OnPropertyChanged();
            }
        }

        public decimal TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                if (_totalAmount.Equals(value))
                {
                    return;
                }

                _totalAmount = value;
                OnPropertyChanged();
            }
        }

        [MaxLength(500)]
        public string Notes
        {
            get { return _notes; }
            set
            {
                if (string.Equals(_notes, value, StringComparison.Ordinal))
                {
                    return;
                }

                _notes = value;
                OnPropertyChanged();
            }
        }

        public int? CreatedById
        {
            get { return _createdById; }
            set
            {
                if (_createdById == value)
                {
                    return;
                }

                _createdById = value;
                OnPropertyChanged();
            }
        }

        public virtual Employee CreatedBy
        {
            get { return _createdBy; }
            set
            {
                if (Equals(_createdBy, value))
                {
                    return;
                }

                _createdBy = value;
                OnPropertyChanged();
            }
        }

        public virtual ObservableCollection<OrderLine> OrderLines
        {
            get { return _orderLines; }
            set
            {
                // This compares collection references only: assigning a different instance with
                // the same lines still notifies, and adding or removing lines in the current
                // collection raises nothing from this class.
                if (Equals(_orderLines, value))
                {
                    return;
                }

                _orderLines = value;
                OnPropertyChanged();
            }
        }

        [Min(1)]
        [Required]
        public int OrderStatusId
        {
            get { return _orderStatusId; }
            set
            {
                if (_orderStatusId == value)
                {
                    return;
                }

                _orderStatusId = value;
                OnPropertyChanged();
            }
        }

        public virtual Category OrderStatus
        {
            get { return _orderStatus; }
            set
            {
                if (Equals(_orderStatus, value))
                {
                    return;
                }

                _orderStatus = value;
                OnPropertyChanged();
            }
        }

        public int? OfferId
        {
            get { return _offerId; }
            set
            {
                if (_offerId == value)
                {
                    return;
                }

                _offerId = value;
                OnPropertyChanged();
            }
        }

        public virtual Offer Offer
        {
            get { return _offer; }
            set
            {
                if (Equals(_offer, value))
                {
                    return;
                }

                _offer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed tells Entity Framework to leave this column out of inserts and updates and to
        /// read its value back from the store after saving.
        /// </summary>
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                {
                    return;
                }

                _modifyUser = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Like ModifyUser, this is filled by the database and only read back after a save.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (_modifyDate == value)
                {
                    return;
                }
                _modifyDate = value;
                OnPropertyChanged();
            }
        }

        [JsonIgnore]
        public int? DocuwareDocumentId
        {
            get { return _docuwareDocumentId; }
            set
            {
                if (_docuwareDocumentId == value)
                {
                    return;
                }
                _docuwareDocumentId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// NotMapped and JsonIgnore together keep this flag in memory only: it is neither stored
        /// nor serialized, and nothing in this class reads it.
        /// </summary>
        [JsonIgnore]
        [NotMapped]
        public bool IsBottomUp
        {
            get { return _isBottomUp; }
            set
            {
                if (_isBottomUp == value)
                {
                    return;
                }

                _isBottomUp = value;
                OnPropertyChanged();
            }
        }

        [JsonIgnore]
        public decimal? TotalAmountWithoutDiscount
        {
            get { return _totalAmountWithoutDiscount; }
            set
            {
                // The == operator on nullable decimals behaves like Equals above: two nulls match,
                // null and zero do not.
                if (_totalAmountWithoutDiscount == value)
                {
                    return;
                }
                _totalAmountWithoutDiscount = value;
                OnPropertyChanged();
            }
        }

        [JsonIgnore]
        public decimal? DiscountAmount
        {
            get { return _discountAmount; }
            set
            {
                if (_discountAmount == value)
                {
                    return;
                }
                _discountAmount = value;
                OnPropertyChanged();
            }
        }

        [JsonIgnore]
        [NotMapped]
        public bool SentToEmail
        {
            // Computed on each read, so any non-null EmailSendDate, whatever its value, counts as
            // sent.
            get { return EmailSendDate.HasValue; }
        }

        #region methods

        /// <summary>
        /// Totals come from the lines passed in, not from OrderLines. A null argument returns
        /// before anything is reset, so the previous totals stay as they were.
        /// </summary>
        public void Calculate(ObservableCollection<OrderLine> orderLines)
        {
            if (orderLines == null)
            {
                return;
            }

            // Net is summed in a local and assigned once at the end, so NetAmount notifies once,
            // while the other totals are reset here and notify on every line they change.
            decimal netAmount = decimal.Zero;
            this.VatAmount = decimal.Zero;
            this.Taxable = decimal.Zero;
            this.TotalAmount = decimal.Zero;
            this.DiscountAmount = decimal.Zero;
            this.TotalAmountWithoutDiscount = decimal.Zero;

            foreach (var orderLine in orderLines)
            {
                // Each line product is rounded to six places, halves away from zero, before
                // summing; for example Amount 0.3333333 times Quantity 3 gives 0.9999999, which
                // becomes 1.000000.
                netAmount += Math.Round(orderLine.Amount * orderLine.Quantity, 6, MidpointRounding.AwayFromZero);

                // Only lines with a VAT rate add to Taxable; a line with a rate but no VAT amount
                // adds to Taxable and nothing to the summed VAT.
                if (orderLine.VatRate != null)
                {
                    this.Taxable += Math.Round(orderLine.Amount * orderLine.Quantity, 6, MidpointRounding.AwayFromZero);
                    if (orderLine.VatAmount != null)
                    {
                        VatAmount += Math.Round(orderLine.VatAmount.Value * orderLine.Quantity, 6, MidpointRounding.AwayFromZero);
                    }
                }

                // Missing VAT values count as zero here, so a line without VAT adds just Amount
                // times Quantity to the total.
                var orderLineVatAmount = orderLine.VatAmount ?? decimal.Zero;
                var orderLineVatRate = orderLine.VatRate ?? decimal.Zero;
                // For example Amount 10, VatAmount 2 and Quantity 3 add (10 + 2) × 3 = 36 to
                // TotalAmount.
                TotalAmount += Math.Round((orderLine.Amount + orderLineVatAmount)* orderLine.Quantity, 6, MidpointRounding.AwayFromZero);

                // VatRate is read as a percentage and applied to UnitPrice; for example UnitPrice
                // 12, VatRate 20 and Quantity 3 add 12 × 1.20 × 3 = 43.2 to the gross total before
                // discount.
                this.TotalAmountWithoutDiscount += Math.Round(orderLine.UnitPrice * (1 + orderLineVatRate / 100) * orderLine.Quantity, 6, MidpointRounding.AwayFromZero);
            }

            NetAmount = netAmount;

            // With a positive total, the per-line VAT sum is replaced by the difference, so Net +
            // VAT equals Total exactly. This difference also includes VAT amounts from lines whose
            // VatRate is null, which the loop left out. A total of zero or less keeps the summed
            // value.
            if (TotalAmount > 0)
            {
                VatAmount = TotalAmount - NetAmount;
            }

            // Continuing the examples above, 43.2 − 36 gives a discount of 7.2; the result is
            // negative when line amounts exceed their unit prices.
            this.DiscountAmount = this.TotalAmountWithoutDiscount - this.TotalAmount;
        }

        #endregion

        /// <summary>
        /// After the type check, only Id is compared, so two distinct instances sharing an Id are
        /// equal, including two new orders that both still hold the default Id 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var order = obj as Order;
            if (order == null)
            {
                return false;
            }

            if (this.Id == order.Id)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hashing Id alone keeps the hash consistent with Equals: equal orders always share a hash
        /// code.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is passed. Copying the
        /// handler into a local first means a subscriber removed between the null check and the
        /// call cannot cause a null dereference.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
