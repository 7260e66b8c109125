/*
 * Holds one device record. It has a required DeviceNo; an optional trade mark, serial number,
 * asset number, production date and version strings; an IsActive flag; and database-maintained
 * modify user and date. Id is an identity column, and ModifyUser and ModifyDate are marked as
 * computed, so their values come from the database. Each setter compares the incoming value with
 * its backing field and raises PropertyChanged only on a change, which lets bound views refresh
 * just the properties that changed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace WellaVo.Data.Models
{
    public class CashDesk : EntityBase, INotifyPropertyChanged
    {
        private int _Id;
        /// <summary>
        /// Because Id is an identity column, a new, unsaved instance holds 0 here until the key
        /// generated on insert is read back.
        /// </summary>
        [Key()]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get => _Id;
            set
            {
                if (_Id == value)
                {
                    return;
                }
                _Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }


        private string _DeviceNo;
        /// <summary>
        /// Required and MaxLength(50) only describe the rule. The setter stores any string, so a
        /// 60-character number is rejected only when validation or the database schema checks it.
        /// </summary>
        [Required()]
        [MaxLength(50)]
        public string DeviceNo
        {
            get => _DeviceNo;
            set
            {
                if (string.Equals(_DeviceNo, value, StringComparison.Ordinal))
                {
                    return;
                }
                _DeviceNo = value;
                OnPropertyChanged(nameof(DeviceNo));
            }
        }


        private string _DeviceTradeMark;
        [MaxLength(50)]
        public string DeviceTradeMark
        {
            get => _DeviceTradeMark;
            set
            {
                if (string.Equals(_DeviceTradeMark, value, StringComparison.Ordinal))
                {
                    return;
                }
                _DeviceTradeMark = value;
                OnPropertyChanged(nameof(DeviceTradeMark));
            }
        }


        private string _OperatingSystemVersion;
        /// <summary>
        /// The attribute allows at most 10 characters, fewer than the other text columns here. The
        /// setter does not trim or check the value.
        /// </summary>
        [MaxLength(10)]
        public string OperatingSystemVersion
        {
            get => _OperatingSystemVersion;
            set
            {
                if (string.Equals(_OperatingSystemVersion, value, StringComparison.Ordinal))
                {
                    return;
                }
                _OperatingSystemVersion = value;
                OnPropertyChanged(nameof(OperatingSystemVersion));
            }
        }


        private string _DeviceSerialNumber;
        [MaxLength(50)]
        public string DeviceSerialNumber
        {
            get => _DeviceSerialNumber;
            set
            {
                if (string.Equals(_DeviceSerialNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _DeviceSerialNumber = value;
                OnPropertyChanged(nameof(DeviceSerialNumber));
            }
        }


        private DateTime? _DeviceProductionDate;
        public DateTime? DeviceProductionDate
        {
            get => _DeviceProductionDate;
            set
            {
                // Nullable.Equals raises no event for null over null, and a change between two
                // dates counts only if their ticks differ.
                if (Nullable.Equals(_DeviceProductionDate, value))
                {
                    return;
                }
                _DeviceProductionDate = value;
                OnPropertyChanged(nameof(DeviceProductionDate));
            }
        }


        private string _DeviceAssetNumber;
        [MaxLength(50)]
        public string DeviceAssetNumber
        {
            get => _DeviceAssetNumber;
            set
            {
                if (string.Equals(_DeviceAssetNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _DeviceAssetNumber = value;
                OnPropertyChanged(nameof(DeviceAssetNumber));
            }
        }


        /// <summary>
        /// New instances start with IsActive false, so setting it to false before any other
        /// assignment notifies no one.
        /// </summary>
        private bool _IsActive;
        public bool IsActive
        {
            get => _IsActive;
            set
            {
                if (_IsActive == value)
                {
                    return;
                }
                _IsActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }


        private string _MobileApplicationVersion;
        /// <summary>
        /// Unlike the other text properties, MobileApplicationVersion carries no MaxLength
        /// attribute, so no length rule is declared for it here.
        /// </summary>
        public string MobileApplicationVersion
        {
            get => _MobileApplicationVersion;
            set
            {
                if (string.Equals(_MobileApplicationVersion, value, StringComparison.Ordinal))
                {
                    return;
                }
                _MobileApplicationVersion = value;
                OnPropertyChanged(nameof(MobileApplicationVersion));
            }
        }


        private string _ModifyUser;
        /// <summary>
        /// Computed tells a mapper that honours the attribute that the database writes this column.
        /// Values set in code are then not sent on save but refreshed from the store.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        public string ModifyUser
        {
            get => _ModifyUser;
            set
            {
                if (string.Equals(_ModifyUser, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ModifyUser = value;
                OnPropertyChanged(nameof(ModifyUser));
            }
        }



        private DateTime? _ModifyDate;
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set
            {
                if (Nullable.Equals(_ModifyDate, value))
                {
                    return;
                }
                _ModifyDate = value;
                OnPropertyChanged(nameof(ModifyDate));
            }
        }
        #region INotifyPropertyChanged Members
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can add work per notification. The delegate is copied to a local
        /// so an unsubscribe racing the null check cannot cause a null invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
