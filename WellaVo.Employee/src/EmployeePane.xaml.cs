/*
 * Employee document pane, exported to MEF by name as one shared instance; its view model becomes
 * the DataContext, gets the pane's grid, and listens for grid reloads only while the pane is
 * active.
 */
using System.Windows;
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using System;
using WellaVo.Infrastructure;

namespace WellaVo.Employee
{
    /// <summary>
    /// Interaction logic for EmployeePane.xaml
    /// </summary>
    [Export("EmployeePane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class EmployeePane : DocumentPaneBase
    {

        public EmployeePane()
        {
            InitializeComponent();
        }

        [Import]
        public EmployeePaneViewModel ViewModel
        {
            get { return DataContext as EmployeePaneViewModel; }
            set
            {
                // Assigned first because the next line reads ViewModel back through DataContext.
                DataContext = value;
                ViewModel.GridView = GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
            ViewModel.LoadViewModel();
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            // Undoes the activation subscription so handlers don't stack over repeated
            // activations.
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;
        }
    }

}
