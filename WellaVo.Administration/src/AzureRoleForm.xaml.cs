/*
 * MEF-exported window, created anew for each import, whose injected view model becomes its data
 * context.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class AzureRoleForm : BaseWindow
	{
		public AzureRoleForm()
		{
			this.InitializeComponent();
		}

		[Import]
		public AzureRoleFormViewModel ViewModel
		{
			// Yields null while the data context holds another type.
			get { return DataContext as AzureRoleFormViewModel; }
			set { DataContext = value; }
		}
	}
}
