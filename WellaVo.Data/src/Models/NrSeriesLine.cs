/*
 * Holds one dated range of a series: a start date, start and end numbers kept as strings, an
 * optional warning number, a step, and the last number and date used, linked to its NrSeries by
 * NrSeriesId. Setters raise PropertyChanged only on a real change, using string-literal names.
 * LastNoUsed, LastDateUsed, ModifyUser and ModifyDate are concurrency tokens, so Entity Framework
 * writes an update only if all four still hold the values it loaded. IsOpen and the audit fields
 * come from the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// A NrSeriesLine.
    /// </summary>
    public class NrSeriesLine : EntityBase, INotifyPropertyChanged
    {
        private int _Id;

        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int Id
        {
            get => _Id;
            set
            {
                if (_Id == value)
                    return;
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        private DateTime _StartDate;

        /// <summary>
        /// Required cannot fail on a DateTime, which is never null; an unset date stays
        /// DateTime.MinValue and still passes validation.
        /// </summary>
        [Required]
        public DateTime StartDate
        {
            get => _StartDate;
            set
            {
                // DateTime equality compares ticks only, so assigning the same instant with a
                // different Kind raises no event and keeps the old Kind.
                if (EqualityComparer<DateTime>.Default.Equals(_StartDate, value))
                    return;
                _StartDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        private string _StartNo;

        /// <summary>
        /// The numbers are strings and compare as text here, so "010" and "10" count as different
        /// values.
        /// </summary>
        [Required]
        public string StartNo
        {
            get => _StartNo;
            set
            {
                if (string.Equals(_StartNo, value, StringComparison.Ordinal))
                    return;
                _StartNo = value;
                OnPropertyChanged("StartNo");
            }
        }

        private string _EndNo;

        [Required]
        public string EndNo
        {
            get => _EndNo;
            set
            {
                if (string.Equals(_EndNo, value, StringComparison.Ordinal))
                    return;
                _EndNo = value;
                OnPropertyChanged("EndNo");
            }
        }

        private string _WarningNo;

        public string WarningNo
        {
            get => _WarningNo;
            set
            {
                if (string.Equals(_WarningNo, value, StringComparison.Ordinal))
                    return;
                _WarningNo = value;
                OnPropertyChanged("WarningNo");
            }
        }

        private int _IncrementBy;

        /// <summary>
        /// As with StartDate, Required always passes for an int, so an IncrementBy of 0 is accepted
        /// by validation.
        /// </summary>
        [Required]
        public int IncrementBy
        {
            get => _IncrementBy;
            set
            {
                if (_IncrementBy == value)
                    return;
                _IncrementBy = value;
                OnPropertyChanged("IncrementBy");
            }
        }

        private string _LastNoUsed;

        /// <summary>
        /// ConcurrencyCheck puts the loaded LastNoUsed into the update's WHERE clause; if another
        /// save changed it first, no row matches and Entity Framework raises a concurrency
        /// exception instead of overwriting.
        /// </summary>
        [ConcurrencyCheck]
        public string LastNoUsed
        {
            get => _LastNoUsed;
            set
            {
                if (string.Equals(_LastNoUsed, value, StringComparison.Ordinal))
                    return;
                _LastNoUsed = value;
                OnPropertyChanged("LastNoUsed");
            }
        }

        private DateTime? _LastDateUsed;

        [ConcurrencyCheck]
        public DateTime? LastDateUsed
        {
            get => _LastDateUsed;
            set
            {
                if (Nullable.Equals(_LastDateUsed, value))
                    return;
                _LastDateUsed = value;
                OnPropertyChanged("LastDateUsed");
            }
        }

        private int _NrSeriesId;

        /// <summary>
        /// NrSeriesId and NrSeries are set independently here; changing one does not change the
        /// other, so both must agree before saving.
        /// </summary>
        [Required]
        public int NrSeriesId
        {
            get => _NrSeriesId;
            set
            {
                if (_NrSeriesId == value)
                    return;
                _NrSeriesId = value;
                OnPropertyChanged("NrSeriesId");
            }
        }

        private NrSeries _NrSeries;

        public virtual NrSeries NrSeries
        {
            get => _NrSeries;
            set
            {
                if (Equals(_NrSeries, value))
                    return;
                _NrSeries = value;
                OnPropertyChanged("NrSeries");
            }
        }

        private bool _Cancelled;

        public bool Cancelled
        {
            get => _Cancelled;
            set
            {
                if (_Cancelled == value)
                    return;
                _Cancelled = value;
                OnPropertyChanged("Cancelled");
            }
        }

        private bool _IsOpen;

        /// <summary>
        /// Computed: IsOpen is produced by the database and read back after each save, so its value
        /// reflects the stored row.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public bool IsOpen
        {
            get => _IsOpen;
            set
            {
                if (_IsOpen == value)
                    return;
                _IsOpen = value;
                OnPropertyChanged("IsOpen");
            }
        }

        private string _ModifyUser;

        /// <summary>
        /// Computed and also a concurrency token: the database sets it on every write, Entity
        /// Framework reads it back, and the next update succeeds only if the row still holds that
        /// value.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [ConcurrencyCheck]
        [MaxLength(128)]
        public string ModifyUser
        {
            get => _ModifyUser;
            set
            {
                if (string.Equals(_ModifyUser, value, StringComparison.Ordinal))
                    return;
                _ModifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        private DateTime? _ModifyDate;

        [ConcurrencyCheck]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set
            {
                if (Nullable.Equals(_ModifyDate, value))
                    return;
                _ModifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members
    }
}
