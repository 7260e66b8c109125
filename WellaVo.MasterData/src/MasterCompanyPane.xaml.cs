/*
 * Shared MEF-exported document pane whose view model is injected by property import. Setting the
 * import makes the view model the pane's DataContext and gives it this pane's grid control, so the
 * view model can drive the grid directly. Because the part is shared, every import of
 * "MasterCompanyPane" gets this one instance.
 */
using WellaVo.Infrastructure;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Windows.Shell;
using System.ComponentModel.Composition;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for MasterCompanyPane.xaml
    /// </summary>
    [Export("MasterCompanyPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MasterCompanyPane : DocumentPaneBase
    {
        // the constructor
        public MasterCompanyPane()
        {
            InitializeComponent();
        }

        // a COMPOSITION PROPERTY that connects the pane to it's ViewModel
        [Import]
        public MasterCompanyPaneViewModel ViewModel
        {
            get { return this.DataContext as MasterCompanyPaneViewModel; }
            set 
            {  
                this.DataContext = value;
                // The getter reads DataContext back, so this line depends on the assignment above
                // running first; a null import leaves the getter returning null and throws here.
                this.ViewModel.GridView = this.GridView;
            }
        }
    }
}
