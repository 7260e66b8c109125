/*
 * A window whose data context is the view model that MEF imports; the NonShared policy gives each
 * request for the form a new window and view model.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.ServicesDone
{
    /// <summary>
    /// Interaction logic for ServiceRenderedForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ServiceRenderedForm : BaseWindow
    {
        public ServiceRenderedForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public ServiceRenderedFormViewModel ViewModel
        {
            get { return this.DataContext as ServiceRenderedFormViewModel; }
            // The getter casts DataContext back, so it returns null while the context holds
            // anything other than this view model.
            set { this.DataContext = value; }
        }
    }
}
