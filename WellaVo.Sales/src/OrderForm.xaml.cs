/*
 * A window for editing orders that the composition container creates fresh for each import.
 * Assigning the imported view model makes it the data context, attaches a grid controller built
 * from the grid and that view model, and adds a translate item to the note box's menu. Ended grid
 * edits trigger recalculation, key presses refresh the grid tooltip, and collapsing the expander
 * is undone.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for OrderForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class OrderForm : BaseWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OrderForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order form view model
        /// </summary>
        [Import]
        public OrderFormViewModel ViewModel
        {
            get { return DataContext as OrderFormViewModel; }
            set
            {
                // This must come first, because the getter reads DataContext and the next two
                // lines depend on it.
                DataContext = value;
                ViewModel.OrderGridControler = new OrderGridController(GridView, ViewModel);
                AddTranslateMenuItem();
            }
        }

        private bool IsDataContextChanged { get; set; }

        /// <summary>
        /// Fordítás menü elmek hozzáadása a megjegyzés mezőhöz
        /// </summary>
        private void AddTranslateMenuItem()
        {
            OrderFormViewModel vm = DataContext as OrderFormViewModel;
            MenuItem translateMenuItem = new MenuItem
            {
                Command = vm.TranslateCommand,
                InputGestureText = "Ctrl+T",
                Header = vm.TranslateButtonText,
            };
            // Adds the translate item, bound to the view model's command and caption, to the note
            // box's default menu.
            tbNote.InjectIntoDefaultMenu(null, e => { }, translateMenuItem);
        }

        private void GridView_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Once a whole row is committed, totals are recalculated from all current order lines,
            // and bindings are told to re-read IsReminderEnabled.
            ViewModel.EditObject.Calculate(ViewModel.GetOrderLines());
            ViewModel.RaisePropertyChanged(nameof(ViewModel.IsReminderEnabled));
        }

        /// <summary>
        /// Cella értékam módosítása
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Walks up from the edited cell to its row; rows whose item is not an OrderLineVM are
            // ignored.
            OrderLineVM vm = e.Cell.ParentOfType<GridViewRow>().Item as OrderLineVM;
            if (vm == null)
            {
                return;
            }

            // Edits in the column at display index 0 do not recalculate; for example, a cell at
            // index 2 does.
            if (e.Cell.Column.DisplayIndex >= 1)
            {
                ViewModel.CalculateLine(vm);
            }
        }

        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // The tooltip is checked on both key down and key up.
            ViewModel.OrderGridControler.CheckToolTip();
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.OrderGridControler.CheckToolTip();
        }

        private void OtherExpander_Collapsed(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            RadExpander expander = e.OriginalSource as RadExpander;
            if (expander == null)
            {
                return;
            }

            // Zárás kivédése
            expander.IsExpanded = true;
        }
    }
}
