/*
 * Hosts the theme document pane, a single shared instance exported by name. Each activation calls
 * LoadViewModel on the view model held in DataContext, so its data is fetched again.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for ThemePane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("ThemePane")]
    public partial class ThemePane : DocumentPaneBase
    {
        public ThemePane()
        {
            InitializeComponent();
        }

        [Import]
        public ThemePaneViewModel ViewModel
        {
            get { return DataContext as ThemePaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
