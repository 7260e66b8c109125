/*
 * Carries a flattened pairing of a role and a user, holding each side both as an integer id and as
 * a name. The id and name pairs are independent fields: setting RoleId does not update RoleName,
 * and the same holds for UserId and UserName, so callers must keep them consistent. Setters raise
 * PropertyChanged only when the stored value actually changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class DbRoleMapping : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _roleId;
        private string _roleName;
        private int _userId;
        private string _userName;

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

        public int RoleId
        {
            get { return this._roleId; }
            set
            {
                if (this._roleId == value)
                    return;
                this._roleId = value;
                this.OnPropertyChanged(nameof(RoleId));
            }
        }

        /// <summary>
        /// Names are compared ordinally, so a change only in letter case, such as "admin" to
        /// "Admin", counts as a change and raises the event.
        /// </summary>
        public string RoleName
        {
            get { return this._roleName; }
            set
            {
                if (string.Equals(this._roleName, value, StringComparison.Ordinal))
                    return;
                this._roleName = value;
                this.OnPropertyChanged(nameof(RoleName));
            }
        }

        public int UserId
        {
            get { return this._userId; }
            set
            {
                if (this._userId == value)
                    return;
                this._userId = value;
                this.OnPropertyChanged(nameof(UserId));
            }
        }

        public string UserName
        {
            get { return this._userName; }
            set
            {
                if (string.Equals(this._userName, value, StringComparison.Ordinal))
                    return;
                this._userName = value;
                this.OnPropertyChanged(nameof(UserName));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can add behaviour on each notification; the null-conditional
        /// invoke reads the delegate once, so having no subscribers simply does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
