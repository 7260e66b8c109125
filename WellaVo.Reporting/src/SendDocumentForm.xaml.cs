/*
 * Window that receives its view model through MEF import, binds it as the data context, and lets
 * the view model close the window.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Reporting
{
	/// <summary>
	/// Interaction logic for SendDocumentForm.xaml
	/// </summary>
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export]
	public partial class SendDocumentForm : BaseWindow
	{
		public SendDocumentForm()
		{
			InitializeComponent();
		}

		[Import]
		public SendDocumentFormViewModel ViewModel
		{
			get
			{
				return DataContext as SendDocumentFormViewModel;
			}
			set { SetViewModel(value); }
		}

		private void SetViewModel(SendDocumentFormViewModel value)
		{
			DataContext = value;

			// A close action that is already set is kept; otherwise the view model's save command
			// closes this window.
			if (value.CloseAction == null)
			{
				value.CloseAction = () => Close();
			}
		}
	}
}
