/*
 * Records one named action on a form within a module as a database row with a generated Id,
 * raising PropertyChanged only when a value really changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class FormAction : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _actionName;
        private string _formName;
        private string _moduleName;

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
        /// Ordinal, case-sensitive comparison, so "Save" to "save" raises the event. No uniqueness
        /// of module, form and action is enforced in this class.
        /// </summary>
        public string ActionName
        {
            get { return this._actionName; }
            set
            {
                if (string.Equals(this._actionName, value, StringComparison.Ordinal))
                    return;
                this._actionName = value;
                this.OnPropertyChanged(nameof(ActionName));
            }
        }

        public string FormName
        {
            get { return this._formName; }
            set
            {
                if (string.Equals(this._formName, value, StringComparison.Ordinal))
                    return;
                this._formName = value;
                this.OnPropertyChanged(nameof(FormName));
            }
        }

        public string ModuleName
        {
            get { return this._moduleName; }
            set
            {
                if (string.Equals(this._moduleName, value, StringComparison.Ordinal))
                    return;
                this._moduleName = value;
                this.OnPropertyChanged(nameof(ModuleName));
            }
        }

        #region Events

        /// <summary>
        /// Applied to the backing delegate field, so subscribers are not serialized with the row.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The ?. check skips the call when nothing is subscribed.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
