using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Warehouse;

/// <summary>
/// Interaction logic for ItemsWarehouseLinkPane.xaml
/// </summary>
[PartCreationPolicy(CreationPolicy.Shared)]
[Export("ItemsWarehouseLinkPane")]
public partial class ItemsWarehouseLinkPane : DocumentPaneBase
{
	/// <summary>
	/// Initializes a new instance of the ItemsWarehouseLinkPane class.
	/// </summary>
	public ItemsWarehouseLinkPane()
	{
		InitializeComponent();
	}

	[Import]
	public ItemsWarehouseLinkPaneViewModel ViewModel
	{
		get { return DataContext as ItemsWarehouseLinkPaneViewModel; }
		set
		{
			// Assign DataContext first, because the getter reads it back. Reversing the order
			// would pass GridView to a null view model. A null value also throws.
			DataContext = value;
			ViewModel.GridView = GridView;
		}
	}

	/// <summary>
	/// The warehouses are read when the pane is first shown; reading them again would swap the
	/// list under the chosen warehouse and clear the choice.
	/// </summary>
	private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
	{
		if (ViewModel.Warehouses == null)
		{
			ViewModel.LoadViewModel();
		}
	}
}
