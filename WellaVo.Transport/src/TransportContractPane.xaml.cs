using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Transport
{
	[Export("TransportContractPane")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class TransportContractPane : DocumentPaneBase
	{
		/// <summary>
		/// Setting DataContext first matters because the ViewModel getter reads it back before the
		/// grid is handed over.
		/// </summary>
		public TransportContractPane()
		{
			InitializeComponent();
		}

		[Import]
		public TransportContractPaneViewModel ViewModel
		{
			get { return DataContext as TransportContractPaneViewModel; }
			set
			{
				DataContext = value;
				ViewModel.GridView = GridView;
			}
		}

		/// <summary>
		/// The list is read each time the pane comes to the front.
		/// </summary>
		private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
		{
			ViewModel.LoadViewModel();
		}
	}
}
