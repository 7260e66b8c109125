/*
 * Edits a setting that stores chosen days of the month as one semicolon-separated string. The
 * Setup row is chosen by the name passed as the first parameter, matched ignoring case, so the
 * same form works for whichever row the caller names. Its stored days are loaded into
 * SelectedDays; saving joins them back into the row's value before the base save. IsValid and
 * IsModelValid both require at least one selected day.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;

namespace WellaVo.Administration
{       
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MidPeriodDateFormViewModel : FormViewModelBase<Setup>
    {

        #region Constructor
        /// <summary>
        /// Days offers the strings "1" through "31" as choices; SelectedDays starts empty so that
        /// InitModel can add the stored days to it.
        /// </summary>
        public MidPeriodDateFormViewModel()
        {
            SelectedDays = new ObservableCollection<string>();
            Days = new List<string>();
            for (int i = 1; i <= 31; i++)                            
                Days.Add(i.ToString());                           
        }
        #endregion

        #region Fields
        ObservableCollection<string> selectedDays;
        List<string> days;
        /// <summary>
        /// Starts true so the form does not look invalid before SelectedDays is first read.
        /// </summary>
        bool isValid = true;
        #endregion

        #region Properties
        public ObservableCollection<string> SelectedDays
        {
            get
            {
                // IsValid is recomputed on every read of this getter, so adding or removing items
                // only updates IsValid the next time SelectedDays is read, not at the moment the
                // collection changes.
                if (selectedDays.Count > 0)
                {
                    IsValid = true;
                }
                else
                {
                    IsValid = false;
                }
                return selectedDays;
            }
            set
            {
                if (object.Equals(selectedDays, value))
                {
                    return;
                }

                selectedDays = value;
                OnPropertyChanged("SelectedDays");
            }
        }

        public List<string> Days
        {
            get { return days; }
            set
            {
                if (object.Equals(days, value))
                {
                    return;
                }

                days = value;
                OnPropertyChanged("Days");
            }
        }
        public bool IsValid
        {
            get { return isValid; }
            set
            {
                if (isValid == value)
                {
                    return;
                }

                isValid = value;
                OnPropertyChanged("IsValid");
            }
        }

        #endregion

        #region Methods
        public override void InitModel()
        {
            string name = Parameters[0] as string;
            // Parameters[0] must be the setup name; the as cast yields null for any other type.
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(name, x.Name, true) == 0);
            // A missing row or null value leaves SelectedDays empty.
            if (EditObject != null && EditObject.Value != null)
                GetSelectedDays();            
        }
        public override void SaveChanges()
        {
            EditObject.Value = SetSelectedDays();
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            if (SelectedDays != null && SelectedDays.Count > 0)
                return true;
            else
                return false;
        }

        private void GetSelectedDays()
        {
            if (EditObject == null || EditObject.Value == null)
                return;
            // "5;15" adds "5" and "15"; an empty stored string adds a single empty entry.
            foreach (string day in EditObject.Value.Split(';'))
                SelectedDays.Add(day);
        }

        /// <summary>
        /// Joins the selection with ';' and no trailing separator, so "5" and "15" give "5;15" and
        /// an empty selection gives an empty string.
        /// </summary>
        private string SetSelectedDays()
        {
            if (SelectedDays == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < SelectedDays.Count; i++)
            {
                sb.Append(SelectedDays[i]);
                // The separator is skipped after the last item.
                if(i < SelectedDays.Count -1)
                    sb.Append(';');
            }
            return sb.ToString();
        }                
        #endregion
    }     
}
