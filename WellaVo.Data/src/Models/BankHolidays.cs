/*
 * Holds one named holiday date as a data entity whose properties notify listeners through
 * PropertyChanged. Each setter first compares the incoming value with its backing field and
 * returns early when they match, so repeated assignments raise nothing. Otherwise it stores the
 * value and passes the property's name to OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{

    public class BankHolidays : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _name;
        private DateTime _date;
        private string _modifyUser;
        private DateTime? _modifyDate;

        /// <summary>
        /// Applies to the compiler-generated delegate field behind the event, which keeps
        /// subscribers out of binary serialization of the entity.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region public properties

        /// <summary>
        /// Identity marks the key as produced by the database on insert, so a newly created
        /// instance holds 0 until something assigns the generated value.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }


        [Required]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                // DateTime equality compares ticks only. Assigning the same instant with a
                // different Kind therefore counts as unchanged and is neither stored nor
                // announced.
                if (EqualityComparer<DateTime>.Default.Equals(_date, value))
                    return;
                _date = value;
                OnPropertyChanged("Date");
            }
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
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

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (Nullable.Equals(_modifyDate, value))
                    return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        #endregion

        /// <summary>
        /// Copies the event to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null dereference. With no subscribers nothing happens.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
