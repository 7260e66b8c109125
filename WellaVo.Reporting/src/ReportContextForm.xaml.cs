/*
 * WPF window exported through MEF as a non-shared part; the imported view model becomes its
 * DataContext and, if it has no close action yet, gets one that closes this window.
 */
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Reporting
{
    /// <summary>
    /// Interaction logic for ReportContextForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ReportContextForm : BaseWindow
    {
        public ReportContextForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public ReportContextFormViewModel ViewModel
        {
            get { return this.DataContext as ReportContextFormViewModel; }
            set { SetViewModel(value); }
        }

        private void SetViewModel(ReportContextFormViewModel value)
        {
            this.DataContext = value;
            // A close action the view model already carries is kept rather than overwritten.
            if (value.CloseAction == null)
                value.CloseAction = (() => this.Close());
        }
    }
}
