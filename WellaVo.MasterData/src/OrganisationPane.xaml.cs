using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Provides user interaction with the <see cref="OrganisationPaneViewModel"/>.
    /// </summary>
    [Export("OrganisationPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class OrganisationPane : DocumentPaneBase
    {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="OrganisationPane"/> class.
        /// </summary>
        public OrganisationPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the organisation pane's view model.
        /// </summary>
        /// <value>The organisation pane's view model.</value>
        [Import]
        public OrganisationPaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as OrganisationPaneViewModel;
            }

            // DataContext must be set first: the getter reads it back, so the next line hands the
            // grid to the value just assigned. A null value throws there.
            set
            {
                this.DataContext = value;
                this.ViewModel.GridView = this.GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Reload events reach the view model only while this pane is active. Each activation
            // needs a matching deactivation, or the handler is attached again.
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;
        }
    }
}
