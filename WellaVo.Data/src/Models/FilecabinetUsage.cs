/*
 * Associates a table name and an optional Guid with a Filecabinet entry, which it references both
 * as the nullable ResourceId and as the Resource object. The setters keep these two apart:
 * assigning one never updates the other, and each raises its own PropertyChanged notification. As
 * in the other models, a setter that receives the value already held returns without storing it or
 * raising anything.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{

    public class FilecabinetUsage : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _tableName;
        private int? _resourceId;
        private Filecabinet _resource;
        private Guid? _tableGuid;
        private string _modifyUser;
        private DateTime? _modifyDate;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region public properties

        [Key]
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

        /// <summary>
        /// TableName is free text up to 255 characters; nothing here checks that it names an
        /// existing table.
        /// </summary>
        [MaxLength(255)]
        public string TableName
        {
            get { return _tableName; }
            set
            {
                if (string.Equals(_tableName, value, StringComparison.Ordinal))
                    return;
                _tableName = value;
                OnPropertyChanged("TableName");
            }
        }

        /// <summary>
        /// Nullable, so a usage may exist without pointing at any Filecabinet. ResourceId null and
        /// Resource null are both valid states, independently of each other.
        /// </summary>
        public int? ResourceId
        {
            get { return _resourceId; }
            set
            {
                if (Nullable.Equals(_resourceId, value))
                    return;
                _resourceId = value;
                OnPropertyChanged("ResourceId");
            }
        }

        /// <summary>
        /// Virtual, so a derived type can override the accessor. Equality is decided by
        /// object.Equals and therefore by whatever Equals the Filecabinet instance carries.
        /// </summary>
        public virtual Filecabinet Resource
        {
            get { return _resource; }
            set
            {
                if (Equals(_resource, value))
                    return;
                _resource = value;
                OnPropertyChanged("Resource");
            }
        }

        /// <summary>
        /// Optional Guid stored alongside TableName. Nullable.Equals treats two nulls as equal, so
        /// setting null on a value that is already null raises nothing.
        /// </summary>
        public Guid? TableGuid
        {
            get { return _tableGuid; }
            set
            {
                if (Nullable.Equals(_tableGuid, value))
                    return;
                _tableGuid = value;
                OnPropertyChanged("TableGuid");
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
        /// Passes the property name unchanged to subscribers. Names such as "Resource" must match
        /// the property exactly, or listeners filtering by name will not see the change.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
