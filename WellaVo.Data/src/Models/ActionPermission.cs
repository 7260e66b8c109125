/*
 * Grants or denies one form action to one role through the IsAllowed flag. The action is held as
 * the ActionId value and as the FormAction navigation. The role appears only as RoleId, with no
 * navigation in this class. JSON carries ActionId, RoleId and IsAllowed, because FormAction is
 * ignored. Each setter raises PropertyChanged only when the value actually changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ActionPermission : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _actionId;
        private FormAction _formAction;
        private bool _isAllowed;
        private int _roleId;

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

        /// <summary>
        /// Assigning this does not reload or replace FormAction; the two are set separately.
        /// </summary>
        public int ActionId
        {
            get { return this._actionId; }
            set
            {
                if (this._actionId == value)
                    return;
                this._actionId = value;
                this.OnPropertyChanged(nameof(ActionId));
            }
        }

        /// <summary>
        /// Left out of JSON, so a serialized permission names its action by ActionId alone. Virtual
        /// for Entity Framework proxies.
        /// </summary>
        [JsonIgnore]
        public virtual FormAction FormAction
        {
            get { return this._formAction; }
            set
            {
                if (Equals(this._formAction, value))
                    return;
                this._formAction = value;
                this.OnPropertyChanged(nameof(FormAction));
            }
        }

        public bool IsAllowed
        {
            get { return this._isAllowed; }
            set
            {
                // Setting true over true is ignored, so toggling a checkbox to its current state
                // raises no event.
                if (this._isAllowed == value)
                    return;
                this._isAllowed = value;
                this.OnPropertyChanged(nameof(IsAllowed));
            }
        }

        /// <summary>
        /// A bare id with no navigation here; the role it names is not loaded with the permission.
        /// </summary>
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
