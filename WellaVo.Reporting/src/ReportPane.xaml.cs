#region

using System;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

#endregion

namespace WellaVo.Reporting
{
    /// <summary>
    /// Interaction logic for ReportPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("ReportPane")]
    public partial class ReportPane : DocumentPaneBase
    {
        public ReportPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF injects this after construction; the setter makes the view model the DataContext for
        /// bindings.
        /// </summary>
        [Import]
        public ReportPaneViewModel ViewModel
        {
            // Yields null while DataContext is unset or another type.
            get => DataContext as ReportPaneViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// The pane is shared, so each activation reloads the report list.
        /// </summary>
        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            this.ViewModel.LoadViewModel();
        }
    }
}
