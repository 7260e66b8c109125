/*
 * Defines a window that edits links between class fields and data fields, with its view model
 * injected and held as DataContext. A grid edit guard blocks edits to the ConstantValue column for
 * links that are not free text. The cabinet and dialog selection handlers pass each change to the
 * view model's commands.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    /// <summary>
    /// Логика взаимодействия для ClassFieldsDWFieldLinkForm.xaml
    /// </summary>
    public partial class ClassFieldsDWFieldLinkForm : BaseWindow
    {
        [Import]
        public WellaVo.Administration.ClassFieldsDWFieldLinkFormViewModel ViewModel
        {
            get { return this.DataContext as ClassFieldsDWFieldLinkFormViewModel; }
            set { this.DataContext = value; }
        }

        public ClassFieldsDWFieldLinkForm()
        {
            InitializeComponent();
        }

        private void RadGridView_BeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            // Columns without a bound member yield a null path, which never matches
            // "ConstantValue", so those cells stay editable.
            var path = (e.Cell.Column as GridViewBoundColumnBase)?.DataMemberBinding?.Path.Path;

            if (e.Row.DataContext is ClassFieldsDescriptionDWFieldLinkVM link)
            {
                // The comparison ignores case, so "constantvalue" also matches.
                if(string.Compare("ConstantValue", path, true) == 0)
                {
                    // A constant can be typed only when the link is marked free text; otherwise
                    // the edit is cancelled before it starts.
                    if (!link.IsFreeText) e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The cabinet and dialog choices reload what depends on them in the view model.
        /// </summary>
        private void FileCabinets_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Runs with no argument; the command reads the new selection from the view model
            // itself.
            this.ViewModel.FileCabinteSelectionChangedCommand.Execute();
        }

        private void Dialogs_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.ViewModel.DialogSelectionChangedCommand.Execute();
        }
    }
}
