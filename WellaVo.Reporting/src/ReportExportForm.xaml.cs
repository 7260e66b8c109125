/*
 * WPF window exported through MEF as a non-shared part, whose imported view model is stored only
 * as its DataContext for binding.
 */
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Reporting
{
    /// <summary>
    /// Interaction logic for ReportExportForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class ReportExportForm : BaseWindow
    {
        public ReportExportForm()
        {
           
            this.InitializeComponent();
        }

        [Import]
        public ReportExportFormViewModel ViewModel
        {
            // Returns null when the DataContext holds anything other than this view model type.
            get { return this.DataContext as ReportExportFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
