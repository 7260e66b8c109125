/*
 * Shows when telematics data was last cleaned: initialization loads the Setup row with that name,
 * ignoring case, and turns its stored date text into a display string in the user's current
 * culture. Only DisplayValue is bound for display.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Globalization;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LastCleanDataTimeFormViewModel : FormViewModelBase<Setup>
    {
        #region Fields
        private string displayValue; 
        #endregion

        #region Properties
        public string DisplayValue
        {
            get { return displayValue; }
            set
            {
                // Ordinal comparison means only an exact text change raises a notification.
                if (string.Equals(displayValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                displayValue = value;
                OnPropertyChanged("DisplayValue");
            }
        } 
        #endregion

        #region Methods
        public override void InitModel()
        {
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("TelematicsData.LastCleanDataTime", x.Name, true) == 0);
            DateTime date;
            // TryParse uses the current culture; an empty or unparseable value leaves DisplayValue
            // at its previous value, null on a fresh instance.
            if (!string.IsNullOrEmpty(EditObject.Value) && DateTime.TryParse(EditObject.Value, out date))
            {
                DisplayValue = date.ToString(CultureInfo.CurrentCulture.DateTimeFormat);
            }            
        }  
        #endregion
    }
}
