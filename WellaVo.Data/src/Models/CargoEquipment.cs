/*
 * Represents one equipment entry with a required short Code and a Name, raising PropertyChanged
 * from each setter only when the assigned value differs from the stored one. The database
 * generates Id on insert. ModifyUser and ModifyDate are marked as database-computed, so
 * persistence reads them back rather than supplying them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace WellaVo.Data.Models
{
    public class CargoEquipment : EntityBase, INotifyPropertyChanged
    {
        private int _Id;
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


        private string _Code;
        /// <summary>
        /// Required and MaxLength(10) are validation and schema metadata. The setter itself stores
        /// an eleven-character or null code without complaint.
        /// </summary>
        [Required()]
        [MaxLength(10)]
        public string Code
        {
            get => _Code;
            set
            {
                if (string.Equals(_Code, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Code = value;
                OnPropertyChanged(nameof(Code));
            }
        }


        private string _Name;
        [Required()]
        [MaxLength(128)]
        public string Name
        {
            get => _Name;
            set
            {
                if (string.Equals(_Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }


        private string _ModifyUser;
        /// <summary>
        /// Marked as computed, so a mapper honouring this attribute treats the column as filled by
        /// the database on insert and update and does not write a value assigned here.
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
                // Nullable.Equals treats null and null as equal and null against any date as
                // different, so clearing a set date raises the event.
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
