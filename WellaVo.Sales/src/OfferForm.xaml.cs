/*
 * Code-behind for an offer editing window whose view model arrives by composition import. When the
 * view model is assigned, it gets a grid controller and the note box gets a translate menu item.
 * Grid edit events trigger line and offer recalculation, key events refresh the grid controller's
 * tooltip, and one expander is kept open.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Sales
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class OfferForm : BaseWindow
    {
        [Import]
        public OfferFormViewModel ViewModel
        {
            get { return DataContext as OfferFormViewModel; }
            // DataContext is replaced first because the getter reads it back, so the controller
            // and menu item are built for the new view model.
            set
            {
                DataContext = value;

                ViewModel.OfferGridControler = new OfferGridController(GridView, ViewModel);

                AddTranslateMenuItem();
            }
        }

        public OfferForm()
        {
            InitializeComponent();
        }

        private bool IsDataContextChanged { get; set; }

        private void AddTranslateMenuItem()
        {
            var vm = DataContext as OfferFormViewModel;

            var translateMenuItem = new MenuItem()
            {
                Command = vm.TranslateCommand,
                InputGestureText = "Ctrl+T",
                Header = vm.TranslateButtonText
            };

            tbNote.InjectIntoDefaultMenu(null, e => { }, translateMenuItem);
        }

        private void GridView_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // After a whole row is committed, the offer is recalculated over all lines. Then
            // IsReminderEnabled is raised so bindings read it again.
            ViewModel.EditObject.Calculate(ViewModel.GetOfferLines());

            ViewModel.RaisePropertyChanged(nameof(ViewModel.IsReminderEnabled));
        }

        private void GridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var vm = (e.Cell.ParentOfType<GridViewRow>()).Item as OfferLineVM;

            if (vm == null) { return; }

            // Edits in the first displayed column (index 0) skip the line recalculation; edits in
            // any later column run it.
            if (e.Cell.Column.DisplayIndex >= 1)
            {
                ViewModel.CalculateLine(vm);
            }
        }

        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Key down and key up both refresh the tooltip, so it follows the key state during and
            // after a press.
            ViewModel.OfferGridControler.CheckToolTip();
        }

        private void Terms_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsDataContextChanged = true;
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.OfferGridControler.CheckToolTip();
        }

        private void OtherExpander_Collapsed(object sender, RadRoutedEventArgs e)
        {
            // The original source, not the sender, is reopened, so any expander whose collapse
            // bubbles up to this handler stays open.
            var src = e.OriginalSource as RadExpander;

            if (src == null) { return; }

            //reopen it
            src.IsExpanded = true;
        }
    }
}
