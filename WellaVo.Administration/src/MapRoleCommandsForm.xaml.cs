/*
 * MEF creates this window anew per import and injects its view model, which becomes the binding
 * DataContext; no CloseAction is wired here.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using WellaVo.Data;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.PubSubEvents;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for MapRoleCommandsForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MapRoleCommandsForm : BaseWindow
    {
        public MapRoleCommandsForm()
        {
            InitializeComponent();
        }

        [Import]
        public MapRoleCommandsFormViewModel ViewModel
        {
            get
            {
                // Returns null until a view model of this type is injected or set.
                return DataContext as MapRoleCommandsFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
