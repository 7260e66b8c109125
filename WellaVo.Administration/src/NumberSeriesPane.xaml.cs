/*
 * Hosts the number series document pane, one shared instance exported by name. Its view model
 * arrives through MEF as DataContext and reloads whenever the pane is activated, so returning to
 * the pane fetches its contents again.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for NumberSeriesPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("NumberSeriesPane")]
    public partial class NumberSeriesPane : DocumentPaneBase
    {
        public NumberSeriesPane()
        {
            InitializeComponent();
        }

        [Import]
        public NumberSeriesPaneViewModel ViewModel
        {
            get { return DataContext as NumberSeriesPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
