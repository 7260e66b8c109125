using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Warehouse;

/// <summary>
/// Interaction logic for ItemsWarehouseLinkForm.xaml
/// </summary>
[Export]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class ItemsWarehouseLinkForm : BaseWindow
{
	/// <summary>
	/// Initializes a new instance of the ItemsWarehouseLinkForm class.
	/// </summary>
	public ItemsWarehouseLinkForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// MEF sets this after the constructor has run. The getter returns null whenever DataContext
	/// holds any other type.
	/// </summary>
	[Import]
	public ItemsWarehouseLinkFormViewModel ViewModel
	{
		get { return DataContext as ItemsWarehouseLinkFormViewModel; }
		set { DataContext = value; }
	}
}
