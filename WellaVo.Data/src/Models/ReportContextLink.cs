/*
 * Links a Report to a ReportContext through a pair of integer ids, each matched by a navigation
 * property that is excluded from JSON, so serialized links carry only ReportId and
 * ReportContextId. The ids and navigations are kept in separate fields, so assigning Report does
 * not set ReportId and the reverse. A caller that changes one side has to keep the other
 * consistent. Every setter notifies only on a real change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ReportContextLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Report _report;
        private ReportContext _reportContext;
        private int _reportContextId;
        private int _reportId;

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
        /// Neither navigation has a ForeignKey attribute, unlike the navigations in PriceListLine.
        /// Both ids are non-nullable ints and hold 0 until set.
        /// </summary>
        [JsonIgnore]
        public virtual Report Report
        {
            get { return this._report; }
            set
            {
                if (Equals(this._report, value))
                    return;
                this._report = value;
                this.OnPropertyChanged(nameof(Report));
            }
        }

        [JsonIgnore]
        public virtual ReportContext ReportContext
        {
            get { return this._reportContext; }
            set
            {
                if (Equals(this._reportContext, value))
                    return;
                this._reportContext = value;
                this.OnPropertyChanged(nameof(ReportContext));
            }
        }

        public int ReportContextId
        {
            get { return this._reportContextId; }
            set
            {
                if (this._reportContextId == value)
                    return;
                this._reportContextId = value;
                this.OnPropertyChanged(nameof(ReportContextId));
            }
        }

        public int ReportId
        {
            get { return this._reportId; }
            set
            {
                if (this._reportId == value)
                    return;
                this._reportId = value;
                this.OnPropertyChanged(nameof(ReportId));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a derived class can extend notification; handlers receive this link as
        /// sender and the property name exactly as passed.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
