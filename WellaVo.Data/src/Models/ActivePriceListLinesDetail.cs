/*
 * Holds the detail of a price-list line: an optional item, a minimum quantity with its unit code,
 * a rounding step with its unit code, and a price-list type. Most numeric fields are nullable, so
 * "not set" is stored as null and stays distinct from 0. Only PriceListType is a plain int and
 * starts at 0. Each setter raises PropertyChanged only on a real change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ActivePriceListLinesDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int? _itemId;
        private string _minQuantityUnitCode;
        private int? _minimumQuantity;
        private int _priceListType;
        private int? _roundingStep;
        private string _roundingUnitCode;

        /// <summary>
        /// Database-generated on insert; new instances carry 0 until saved.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return this._id; }
            set
            {
                if (this._id == value)
                    return;
                this._id = value;
                this.OnPropertyChanged(nameof(Id));
            }
        }

        public int? ItemId
        {
            get { return this._itemId; }
            set
            {
                // Lifted equality on int?: null equals null, so nothing fires, but moving from
                // null to 0 is a change and raises the event.
                if (this._itemId == value)
                    return;
                this._itemId = value;
                this.OnPropertyChanged(nameof(ItemId));
            }
        }

        public string MinQuantityUnitCode
        {
            get { return this._minQuantityUnitCode; }
            set
            {
                // Ordinal comparison, so unit codes differing only in case count as different and
                // raise the event.
                if (string.Equals(this._minQuantityUnitCode, value, StringComparison.Ordinal))
                    return;
                this._minQuantityUnitCode = value;
                this.OnPropertyChanged(nameof(MinQuantityUnitCode));
            }
        }

        public int? MinimumQuantity
        {
            get { return this._minimumQuantity; }
            set
            {
                // Null and 0 differ here too. Clearing the minimum to null after 5 raises
                // MinimumQuantity, and setting 5 again later raises it once more.
                if (this._minimumQuantity == value)
                    return;
                this._minimumQuantity = value;
                this.OnPropertyChanged(nameof(MinimumQuantity));
            }
        }

        /// <summary>
        /// Not nullable, so an unset type reads as 0 rather than null.
        /// </summary>
        public int PriceListType
        {
            get { return this._priceListType; }
            set
            {
                if (this._priceListType == value)
                    return;
                this._priceListType = value;
                this.OnPropertyChanged(nameof(PriceListType));
            }
        }

        public int? RoundingStep
        {
            get { return this._roundingStep; }
            set
            {
                // Same lifted comparison: a step of null and a step of 0 are not equal.
                if (this._roundingStep == value)
                    return;
                this._roundingStep = value;
                this.OnPropertyChanged(nameof(RoundingStep));
            }
        }

        public string RoundingUnitCode
        {
            get { return this._roundingUnitCode; }
            set
            {
                // null and "" are different under this comparison, so replacing one with the other
                // raises the event.
                if (string.Equals(this._roundingUnitCode, value, StringComparison.Ordinal))
                    return;
                this._roundingUnitCode = value;
                this.OnPropertyChanged(nameof(RoundingUnitCode));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
