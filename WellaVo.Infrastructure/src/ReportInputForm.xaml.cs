/*
 * A window exported through MEF with a new instance per import; its imported view model becomes
 * the DataContext for bindings.
 */
using System.ComponentModel.Composition;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Interaction logic for ReportInputForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared), Export]
	public partial class ReportInputForm : BaseWindow
	{
		public ReportInputForm()
		{
			this.InitializeComponent();

		}

		[Import]
		public ReportInputFormViewModel ViewModel
		{
			// Yields null when DataContext holds another type.
			get { return this.DataContext as ReportInputFormViewModel; }
			set { this.DataContext = value; }
		}

	}
}
