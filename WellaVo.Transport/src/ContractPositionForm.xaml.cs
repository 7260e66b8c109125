/*
 * WPF code-behind for a MEF-exported form whose imported view model becomes its DataContext; the
 * up/down buttons have the view model move the selected row, then reselect it in the grid.
 */
using WellaVo.Data.Models;
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Transport
{
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export]
	public partial class ContractPositionForm
	{
		public ContractPositionForm()
		{
			InitializeComponent();
		}

		[Import]
		public ContractPositionFormViewModel ViewModel
		{
			// Returns null when the DataContext holds any other type.
			get { return DataContext as ContractPositionFormViewModel; }
			set { DataContext = value; }
		}

		private void ButtonUpClick(object sender, RoutedEventArgs e)
		{
			// Captured first so the same row can be reselected after the move.
			var item = ViewModel.SelectedItem;

			ViewModel.MoveGridRow("UP");

			parcelGrid.Focus();
			parcelGrid.SelectedItem = item;
		}

		private void ButtonDownClick(object sender, RoutedEventArgs e)
		{
			var item = ViewModel.SelectedItem;

			ViewModel.MoveGridRow("DOWN");

			parcelGrid.Focus();
			parcelGrid.SelectedItem = item;
		}

		private void LoadingPointChanged(object sender, System.EventArgs e)
		{
			// The null-conditional skips the call when no command is set.
			ViewModel.LoadingPointSelectionChanged?.Execute();
		}

		private void UnloadingPointChanged(object sender, System.EventArgs e)
		{
			ViewModel.UnloadingPointSelectionChanged?.Execute();
		}
	}
}
