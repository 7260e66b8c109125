/*
 * Entity row for one item of a category type: a number No within its type, a nullable
 * CategoryTypeId and a name held in three fields. Each setter skips unchanged values and raises
 * PropertyChanged for real changes. CategoryEnums finds rows by CategoryTypeId and No with Single,
 * so that pair must be unique. Its GetCategoryLocalizeText reads NameBg or NameDe before falling
 * back to Name, and the instances it caches are shared, so a setter call on one changes what later
 * callers get.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Category : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int? _categoryTypeId;
        private string _name;
        private string _nameBg;
        private string _nameDe;
        private int _no;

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
        /// A row whose type is null matches none of the CategoryEnums lookups by type, since each
        /// of them filters on a given type value.
        /// </summary>
        public int? CategoryTypeId
        {
            get { return this._categoryTypeId; }
            set
            {
                if (this._categoryTypeId == value)
                    return;
                this._categoryTypeId = value;
                this.OnPropertyChanged(nameof(CategoryTypeId));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        public string NameBg
        {
            get { return this._nameBg; }
            set
            {
                // The comparison is ordinal, so a change of case alone counts as a change.
                // GetCategoryLocalizeText falls back to Name when this is null or whitespace; for
                // example, with a "bg" UI culture and NameBg set to " ", the result is Name.
                if (string.Equals(this._nameBg, value, StringComparison.Ordinal))
                    return;
                this._nameBg = value;
                this.OnPropertyChanged(nameof(NameBg));
            }
        }

        public string NameDe
        {
            get { return this._nameDe; }
            set
            {
                if (string.Equals(this._nameDe, value, StringComparison.Ordinal))
                    return;
                this._nameDe = value;
                this.OnPropertyChanged(nameof(NameDe));
            }
        }

        /// <summary>
        /// CategoryEnums orders a type's items by this number, and the lowest No is the one
        /// GetCategory(type) returns.
        /// </summary>
        public int No
        {
            get { return this._no; }
            set
            {
                if (this._no == value)
                    return;
                this._no = value;
                this.OnPropertyChanged(nameof(No));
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
