/*
 * A window that MEF creates anew for each import. Setting the imported view model stores it as
 * DataContext and adds a Ctrl+T translate item, bound to its command and text, to the note box's
 * default menu; collapsed expanders are forced open again.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using WellaVo.Infrastructure;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace WellaVo.Transport
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LoadingPointForm : BaseWindow
    {
        public LoadingPointForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter must assign DataContext first, because AddTranslateMenuItem reads the view
        /// model back from it.
        /// </summary>
        [Import]
        public LoadingPointFormViewModel ViewModel { get { return this.DataContext as LoadingPointFormViewModel; } set { DataContext = value; AddTranslateMenuItem(); } }

        private void AddTranslateMenuItem()
        {
            var vm = DataContext as LoadingPointFormViewModel;

            var translateItem = new MenuItem
            {
                Command = vm.TranslateCommand,
                InputGestureText = "Ctrl+T",
                Header = vm.TranslateButtonText
            };

            tbNote.InjectIntoDefaultMenu(null, e => { }, translateItem);
        }

        private void RadExpander_Collapsed(object sender, RadRoutedEventArgs e)
        {
            // Only RadExpander sources are reopened.
            RadExpander source = e.OriginalSource as RadExpander;
            if (source == null) return;
            // users should not be able to collapse the expander
            source.IsExpanded = true;
        }
    }
}
