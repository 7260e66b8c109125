/*
 * Hosts the tag type document pane, exported by name as a single shared instance. Activation calls
 * LoadViewModel, so the view model's data is refreshed every time the pane is activated again.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for TagTypePane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("TagTypePane")]
    public partial class TagTypePane : DocumentPaneBase
    {
        public TagTypePane()
        {
            InitializeComponent();
        }

        [Import]
        public TagTypePaneViewModel ViewModel
        {
            get { return DataContext as TagTypePaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
