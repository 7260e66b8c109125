/*
 * Records one rendered service: who performed it (SocialWorkerId), for whom (ClientId), which
 * item, over what time span and at what per-unit sell and buy prices, with optional links to an
 * invoice or credit note. Every setter ignores a value equal to the current one and otherwise
 * stores it and raises PropertyChanged, so bound views refresh only on real changes. The time,
 * price and measure unit setters also announce the read-only values Duration, DurationToDecimal,
 * SumSellPrice and SumBuyPrice. Those values are recomputed on each read from EndTime, StartTime,
 * the prices and MeasureUnit.Name. Identity for Equals and GetHashCode is the Id alone.
 */
namespace WellaVo.Data.Models
{
   using System;
   using System.ComponentModel;
   using System.ComponentModel.DataAnnotations;
   using System.ComponentModel.DataAnnotations.Schema;
   using DataAnnotationsExtensions;
   using Newtonsoft.Json;

   /// <summary>
   /// Inherits EntityBase and implements INotifyPropertyChanged itself; each navigation property is
   /// virtual and hidden from Json.NET, so serialized output carries the foreign-key ids rather
   /// than the related objects.
   /// </summary>
   public class ServiceRendered : EntityBase, System.ComponentModel.INotifyPropertyChanged
   {
      private int id;

      private int socialWorkerId;

      private Company socialWorker;

      private int clientId;

      private Company client;

      private int serviceId;

      private Item service;

      private System.DateTime startTime;

      private System.Nullable<System.DateTime> endTime;

      private decimal sellPrice;

      private decimal buyPrice;

      private decimal vatRateValue;

      private int measureUnitId;

      private MeasureUnit measureUnit;

      private string notes;

      private System.Nullable<int> creditNoteId;

      private CreditNote creditNote;

      private System.Nullable<int> invoiceId;

      private string mobileRequestIdentifier;

      private Invoice invoice;

      private string modifyUser;

      private System.Nullable<System.DateTime> modifyDate;
      
      /// <summary>
      /// The field target puts NonSerialized on the event's backing field, so the subscriber list
      /// is not serialized along with the entity's data.
      /// </summary>
      [field: NonSerialized()]
      public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
      
      /// <summary>
      /// Equals and GetHashCode both use this key, so changing Id on an instance already held in a
      /// hash-based collection leaves it filed under its old hash.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Key()]
      public int Id
      {
         get
         {
            return this.id;
         }
         set
         {
            if ((this.id == value))
            {
               return;
            }
            this.id = value;
            this.OnPropertyChanged("Id");
         }
      }
      
      /// <summary>
      /// Required alone can't reject an int, because its default of 0 is never null; Min(1) is what
      /// makes validation fail on an unset id of 0.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Required()]
      [DataAnnotationsExtensions.Min(1)]
      public int SocialWorkerId
      {
         get
         {
            return this.socialWorkerId;
         }
         set
         {
            if ((this.socialWorkerId == value))
            {
               return;
            }
            this.socialWorkerId = value;
            this.OnPropertyChanged("SocialWorkerId");
         }
      }
      
      /// <summary>
      /// This object and SocialWorkerId are separate fields and neither setter updates the other;
      /// the change check uses object.Equals, so its result depends on how Company defines
      /// equality.
      /// </summary>
      [Newtonsoft.Json.JsonIgnore()]
      public virtual Company SocialWorker
      {
         get
         {
            return this.socialWorker;
         }
         set
         {
            if (object.Equals(this.socialWorker, value))
            {
               return;
            }
            this.socialWorker = value;
            this.OnPropertyChanged("SocialWorker");
         }
      }
      
      /// <summary>
      /// Same rule as SocialWorkerId: validation accepts only 1 or more.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Required()]
      [DataAnnotationsExtensions.Min(1)]
      public int ClientId
      {
         get
         {
            return this.clientId;
         }
         set
         {
            if ((this.clientId == value))
            {
               return;
            }
            this.clientId = value;
            this.OnPropertyChanged("ClientId");
         }
      }
      
      [Newtonsoft.Json.JsonIgnore()]
      public virtual Company Client
      {
         get
         {
            return this.client;
         }
         set
         {
            if (object.Equals(this.client, value))
            {
               return;
            }
            this.client = value;
            this.OnPropertyChanged("Client");
         }
      }
      
      /// <summary>
      /// Same rule as the other ids: validation accepts only 1 or more.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Required()]
      [DataAnnotationsExtensions.Min(1)]
      public int ServiceId
      {
         get
         {
            return this.serviceId;
         }
         set
         {
            if ((this.serviceId == value))
            {
               return;
            }
            this.serviceId = value;
            this.OnPropertyChanged("ServiceId");
         }
      }
      
      [Newtonsoft.Json.JsonIgnore()]
      public virtual Item Service
      {
         get
         {
            return this.service;
         }
         set
         {
            if (object.Equals(this.service, value))
            {
               return;
            }
            this.service = value;
            this.OnPropertyChanged("Service");
         }
      }
      
      /// <summary>
      /// Moving the start changes every derived time value, so the setter raises Duration,
      /// SumSellPrice, SumBuyPrice and DurationToDecimal before StartTime itself; a new derived
      /// property that reads StartTime must be added to this list, or bound views won't refresh it.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Required()]
      public System.DateTime StartTime
      {
         get
         {
            return this.startTime;
         }
         set
         {
            if ((this.startTime == value))
            {
               return;
            }
            this.startTime = value;
            this.OnPropertyChanged("Duration");
            this.OnPropertyChanged("SumSellPrice");
            this.OnPropertyChanged("SumBuyPrice");
            this.OnPropertyChanged("DurationToDecimal");
            this.OnPropertyChanged("StartTime");
         }
      }
      
      /// <summary>
      /// Null leaves the span open: Duration then reads null and the three totals read zero, and
      /// setting a value raises all of them.
      /// </summary>
      public System.Nullable<System.DateTime> EndTime
      {
         get
         {
            return this.endTime;
         }
         set
         {
            if ((this.endTime == value))
            {
               return;
            }
            this.endTime = value;
            this.OnPropertyChanged("SumSellPrice");
            this.OnPropertyChanged("SumBuyPrice");
            this.OnPropertyChanged("DurationToDecimal");
            this.OnPropertyChanged("Duration");
            this.OnPropertyChanged("EndTime");
         }
      }
      
      /// <summary>
      /// Price per measure unit; SumSellPrice turns it into a per-minute rate, which is why this
      /// setter also raises SumSellPrice.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Required()]
      public decimal SellPrice
      {
         get
         {
            return this.sellPrice;
         }
         set
         {
            if ((this.sellPrice == value))
            {
               return;
            }
            this.sellPrice = value;
            this.OnPropertyChanged("SumSellPrice");
            this.OnPropertyChanged("SellPrice");
         }
      }
      
      /// <summary>
      /// Price per measure unit, turned into a per-minute rate by SumBuyPrice, which this setter
      /// therefore also raises.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Required()]
      public decimal BuyPrice
      {
         get
         {
            return this.buyPrice;
         }
         set
         {
            if ((this.buyPrice == value))
            {
               return;
            }
            this.buyPrice = value;
            this.OnPropertyChanged("SumBuyPrice");
            this.OnPropertyChanged("BuyPrice");
         }
      }
      
      /// <summary>
      /// Stored and announced only; none of the totals in this class apply this rate.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Required()]
      public decimal VatRateValue
      {
         get
         {
            return this.vatRateValue;
         }
         set
         {
            if ((this.vatRateValue == value))
            {
               return;
            }
            this.vatRateValue = value;
            this.OnPropertyChanged("VatRateValue");
         }
      }
      
      /// <summary>
      /// Changing only the id raises just MeasureUnitId; the totals read MeasureUnit.Name, so their
      /// change notices come from the MeasureUnit setter.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Required()]
      public int MeasureUnitId
      {
         get
         {
            return this.measureUnitId;
         }
         set
         {
            if ((this.measureUnitId == value))
            {
               return;
            }
            this.measureUnitId = value;
            this.OnPropertyChanged("MeasureUnitId");
         }
      }
      
      /// <summary>
      /// The unit's Name picks the divisor in all three totals, so replacing the object raises
      /// SumSellPrice, SumBuyPrice and DurationToDecimal as well.
      /// </summary>
      [Newtonsoft.Json.JsonIgnore()]
      public virtual MeasureUnit MeasureUnit
      {
         get
         {
            return this.measureUnit;
         }
         set
         {
            if (object.Equals(this.measureUnit, value))
            {
               return;
            }
            this.measureUnit = value;
            this.OnPropertyChanged("SumSellPrice");
            this.OnPropertyChanged("SumBuyPrice");
            this.OnPropertyChanged("DurationToDecimal");
            this.OnPropertyChanged("MeasureUnit");
         }
      }
      
      /// <summary>
      /// The 250-character limit applies when the entity is validated, not in the setter; the
      /// ordinal comparison means a change of case alone still counts as a change.
      /// </summary>
      [System.ComponentModel.DataAnnotations.MaxLength(250)]
      public string Notes
      {
         get
         {
            return this.notes;
         }
         set
         {
            if (string.Equals(this.notes, value, System.StringComparison.Ordinal))
            {
               return;
            }
            this.notes = value;
            this.OnPropertyChanged("Notes");
         }
      }
      
      public System.Nullable<int> CreditNoteId
      {
         get
         {
            return this.creditNoteId;
         }
         set
         {
            if ((this.creditNoteId == value))
            {
               return;
            }
            this.creditNoteId = value;
            this.OnPropertyChanged("CreditNoteId");
         }
      }
      
      [Newtonsoft.Json.JsonIgnore()]
      public virtual CreditNote CreditNote
      {
         get
         {
            return this.creditNote;
         }
         set
         {
            if (object.Equals(this.creditNote, value))
            {
               return;
            }
            this.creditNote = value;
            this.OnPropertyChanged("CreditNote");
         }
      }
      
      public System.Nullable<int> InvoiceId
      {
         get
         {
            return this.invoiceId;
         }
         set
         {
            if ((this.invoiceId == value))
            {
               return;
            }
            this.invoiceId = value;
            this.OnPropertyChanged("InvoiceId");
         }
      }
      
      public string MobileRequestIdentifier
      {
         get
         {
            return this.mobileRequestIdentifier;
         }
         set
         {
            if (string.Equals(this.mobileRequestIdentifier, value, System.StringComparison.Ordinal))
            {
               return;
            }
            this.mobileRequestIdentifier = value;
            this.OnPropertyChanged("MobileRequestIdentifier");
         }
      }
      
      [Newtonsoft.Json.JsonIgnore()]
      public virtual Invoice Invoice
      {
         get
         {
            return this.invoice;
         }
         set
         {
            if (object.Equals(this.invoice, value))
            {
               return;
            }
            this.invoice = value;
            this.OnPropertyChanged("Invoice");
         }
      }
      
      /// <summary>
      /// Computed tells Entity Framework that the database supplies this value, so it is read back
      /// after a save and a value set here is not written.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed)]
      [System.ComponentModel.DataAnnotations.MaxLength(128)]
      public string ModifyUser
      {
         get
         {
            return this.modifyUser;
         }
         set
         {
            if (string.Equals(this.modifyUser, value, System.StringComparison.Ordinal))
            {
               return;
            }
            this.modifyUser = value;
            this.OnPropertyChanged("ModifyUser");
         }
      }
      
      [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed)]
      public System.Nullable<System.DateTime> ModifyDate
      {
         get
         {
            return this.modifyDate;
         }
         set
         {
            if ((this.modifyDate == value))
            {
               return;
            }
            this.modifyDate = value;
            this.OnPropertyChanged("ModifyDate");
         }
      }
      
      /// <summary>
      /// Not stored and not serialized. Returns 0 while EndTime or MeasureUnit is missing;
      /// otherwise SellPrice becomes a per-minute rate (divided by 1440 for a unit named Day and by
      /// 60 for Hour, case ignored, unchanged for any other name) and is multiplied by the span in
      /// minutes.
      /// </summary>
      [Newtonsoft.Json.JsonIgnore()]
      [System.ComponentModel.DataAnnotations.Schema.NotMapped()]
      public decimal SumSellPrice
      {
         get
         {
            if (((this.EndTime.HasValue == false) 
                        || (this.MeasureUnit == null)))
            {
               return decimal.Zero;
            }
            // Example: SellPrice 30 per Hour over 90 minutes gives 30 / 60 = 0.5 per minute and 90
            // × 0.5 = 45.000; SellPrice 144 per Day over 720 minutes gives 0.1 × 720 = 72.000.
            decimal measureUnitFactor = this.SellPrice;
            if ((string.Compare(this.MeasureUnit.Name, "Day", true) == 0))
            {
               measureUnitFactor = (this.SellPrice / 1440);
            }
            if ((string.Compare(this.MeasureUnit.Name, "Hour", true) == 0))
            {
               measureUnitFactor = (this.SellPrice / 60);
            }
            // Rounds to 3 decimals with midpoints away from zero, so 0.0005 becomes 0.001; an
            // EndTime earlier than StartTime gives a negative span and so a negative total.
            return System.Math.Round((System.Convert.ToDecimal(this.Duration.Value.TotalMinutes) * measureUnitFactor), 3, MidpointRounding.AwayFromZero);
         }
      }
      
      /// <summary>
      /// Same rules and rounding as SumSellPrice, using BuyPrice. Example: BuyPrice 20 per Hour
      /// over 45 minutes gives 20 / 60 = 0.3333… per minute, times 45 = 14.9999…, which rounds to
      /// 15.000.
      /// </summary>
      [Newtonsoft.Json.JsonIgnore()]
      [System.ComponentModel.DataAnnotations.Schema.NotMapped()]
      public decimal SumBuyPrice
      {
         get
         {
            if (((this.EndTime.HasValue == false) 
                        || (this.MeasureUnit == null)))
            {
               return decimal.Zero;
            }
            decimal measureUnitFactor = this.BuyPrice;
            if ((string.Compare(this.MeasureUnit.Name, "Day", true) == 0))
            {
               measureUnitFactor = (this.BuyPrice / 1440);
            }
            if ((string.Compare(this.MeasureUnit.Name, "Hour", true) == 0))
            {
               measureUnitFactor = (this.BuyPrice / 60);
            }
            return System.Math.Round((System.Convert.ToDecimal(this.Duration.Value.TotalMinutes) * measureUnitFactor), 3, MidpointRounding.AwayFromZero);
         }
      }
      
      /// <summary>
      /// The span expressed in the measure unit: minutes divided by 1440 for Day, by 60 for Hour
      /// and by 1 otherwise, rounded to 3 decimals. Example: 100 minutes at Hour gives 1.6666…,
      /// which rounds to 1.667, and 2160 minutes at Day gives 1.5. Reads 0 while EndTime or
      /// MeasureUnit is missing.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Schema.NotMapped()]
      [Newtonsoft.Json.JsonIgnore()]
      public decimal DurationToDecimal
      {
         get
         {
            if (((this.EndTime.HasValue == false) 
                        || (this.MeasureUnit == null)))
            {
               return decimal.Zero;
            }
            decimal measureUnitFactor = decimal.One;
            if ((string.Compare(this.MeasureUnit.Name, "Day", true) == 0))
            {
               measureUnitFactor = 1440;
            }
            if ((string.Compare(this.MeasureUnit.Name, "Hour", true) == 0))
            {
               measureUnitFactor = 60;
            }
            return System.Math.Round((System.Convert.ToDecimal(this.Duration.Value.TotalMinutes) / measureUnitFactor), 3, MidpointRounding.AwayFromZero);
         }
      }
      
      /// <summary>
      /// Null until EndTime is set; otherwise EndTime minus StartTime with no clamping, so it goes
      /// negative if the end precedes the start. Unlike the totals, it does not depend on
      /// MeasureUnit.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Schema.NotMapped()]
      [Newtonsoft.Json.JsonIgnore()]
      public System.Nullable<System.TimeSpan> Duration
      {
         get
         {
            if ((this.EndTime.HasValue == false))
            {
               return ((System.Nullable<System.TimeSpan>)(null));
            }
            return new System.Nullable<System.TimeSpan>((this.EndTime.Value - this.StartTime));
         }
      }
      
      /// <summary>
      /// After a null check, a reference check and a type check, two entities match on Id alone and
      /// every other field is ignored; two instances that both still hold Id 0 count as equal.
      /// </summary>
      public override bool Equals(object obj)
      {
         if ((obj == null))
         {
            return false;
         }
         if ((this == obj))
         {
            return true;
         }
         ServiceRendered entity = (obj as ServiceRendered);
         if ((entity == null))
         {
            return false;
         }
         if ((this.Id == entity.Id))
         {
            return true;
         }
         return false;
      }
      
      /// <summary>
      /// Built from Id only, so objects that Equals calls equal always share a hash code.
      /// </summary>
      public override int GetHashCode()
      {
         return this.Id.GetHashCode();
      }
      
      /// <summary>
      /// Raises PropertyChanged with the given name when there is a subscriber; virtual so a
      /// subclass can intercept notices. Setters call it only after storing the field, so handlers
      /// read the new value.
      /// </summary>
      public virtual void OnPropertyChanged(string propertyName)
      {
         if ((this.PropertyChanged != null))
         {
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
         }
      }
   }
}
