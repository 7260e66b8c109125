/*
 * Hosts the number series line dialog. A fresh window comes with each request, and the view model
 * that MEF imports is stored as DataContext so the XAML bindings resolve against it.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for NumberSeriesLineForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NumberSeriesLineForm : BaseWindow
    {
        public NumberSeriesLineForm()
        {
            InitializeComponent();
        }

        [Import]
        public NumberSeriesLineFormViewModel ViewModel
        {
            get { return DataContext as NumberSeriesLineFormViewModel; }
            set { DataContext = value; }
        }
    }
}
