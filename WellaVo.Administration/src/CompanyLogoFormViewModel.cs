/*
 * Edits the company logo setting: initialization takes the first Setup row whose Name matches
 * CompanyLogo, ignoring case, as the edited object, and the form counts as valid only when that
 * row holds blob data. PathText is a separate bindable string kept alongside it.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanyLogoFormViewModel : FormViewModelBase<Setup>
    {
        #region Fields
        private string pathText;
        #endregion

        #region Properties
        public string PathText
        {
            get { return pathText; }
            set
            {
                // This comparison is ordinal and treats two nulls as equal, so assigning the same
                // path, or null to an unset path, raises no change notification.
                if (string.Equals(pathText, value))
                {
                    return;
                }

                pathText = value;
                OnPropertyChanged("PathText");
            }
        }
        #endregion

        #region Methods
        public override void InitModel()
        {
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("CompanyLogo", x.Name, true) == 0);            
        }        

        protected override bool IsModelValid()
        {
            if (EditObject.BlobValue == null)
                return false;

            return true;
        }
        #endregion
    }
}
