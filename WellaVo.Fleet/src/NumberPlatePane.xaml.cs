using System;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for NumberPlatePane.xaml
    /// </summary>
    [Export("NumberPlatePane")]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public partial class NumberPlatePane : DocumentPaneBase 
    {
        public NumberPlatePane()
        {
            InitializeComponent();
        }

        ///<summary>
        /// Accesses the VIEWMODEL that is given by MEF on runtime
        /// initialisation.
        /// </summary>
        [Import]
        public NumberPlatePaneViewModel ViewModel
        {
            // Null whenever DataContext holds anything other than a NumberPlatePaneViewModel.
            get { return DataContext as NumberPlatePaneViewModel; }
            // The view model is kept only in DataContext, so the pane's XAML bindings resolve
            // against it.
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // The list is read each time the pane comes to the front.
            ViewModel.LoadViewModel();
        }
    }
}
