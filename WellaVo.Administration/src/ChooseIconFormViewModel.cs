/*
 * View model for a dialog that picks one Icon. InitModel fills Icons from Icon.IconList.
 * SaveChanges hands EditObject back as ReturnValue and sets DialogResult to true. The model counts
 * as valid only when EditObject is not null.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChooseIconFormViewModel : FormViewModelBase<Icon>
    {
        #region Fields

        private List<Icon> icons;

        public List<Icon> Icons
        {
            get => icons;
            set
            {
                // Assigning the same list reference raises no change notification.
                if (Equals(icons, value)) return;
                icons = value;
                OnPropertyChanged();
            }
        }

        #endregion
        public override void InitModel()
        {
            Icons = Icon.IconList;
        }

        public override void SaveChanges()
        {
            ReturnValue = EditObject;
            DialogResult = true;
        }

        protected override bool IsModelValid()
        {
            return EditObject != null;
        }
    }
}
