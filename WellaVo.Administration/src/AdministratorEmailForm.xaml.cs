/*
 * A window exported to MEF and created anew for each request, bound to an injected view model.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AdministratorEmailForm : BaseWindow
    {
        public AdministratorEmailForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stored as DataContext; the getter returns null if DataContext holds another type.
        /// </summary>
        [Import]
        public AdministratorEmailFormViewModel ViewModel { get { return DataContext as AdministratorEmailFormViewModel; } set { DataContext = value; } }


    }
}
