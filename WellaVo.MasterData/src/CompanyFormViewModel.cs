/*
 * Exported as a new instance for each import, this view model adds no members to its company-only
 * form base.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Resources;
using Telerik.Windows.Controls;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanyFormViewModel : CompanyOnlyFormViewModelBase
    {
        public CompanyFormViewModel()
        {
        }
    }
}
