/*
 * Hosts the number series link dialog in a new, unshared window for each request. The imported
 * view model is kept only as DataContext, and the ViewModel getter casts it back.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for NumberSeriesLinkForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NumberSeriesLinkForm : BaseWindow
    {
        public NumberSeriesLinkForm()
        {
            InitializeComponent();
        }

        [Import]
        public NumberSeriesLinkFormViewModel ViewModel
        {
            get { return DataContext as NumberSeriesLinkFormViewModel; }
            set { DataContext = value; }
        }
    }
}
