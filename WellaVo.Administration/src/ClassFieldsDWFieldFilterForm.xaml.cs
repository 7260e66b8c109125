/*
 * Defines a window that is created fresh for each import, and whose view model is injected and
 * kept as its DataContext. When an autocomplete box gains focus while its drop-down is closed, it
 * repopulates suggestions from the current search text, so the list appears without typing.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class ClassFieldsDWFieldFilterForm : BaseWindow
    {
        [Import]
        public WellaVo.Administration.ClassFieldsDWFieldFilterFormViewModel ViewModel
        {
            // Returns null whenever the DataContext holds any other type.
            get { return this.DataContext as ClassFieldsDWFieldFilterFormViewModel; }
            set { this.DataContext = value; }
        }

        public ClassFieldsDWFieldFilterForm()
        {
            InitializeComponent();
        }

        private void RadAutoCompleteBox_GotFocus(object sender, RoutedEventArgs e)
        {
            RadAutoCompleteBox comboBox = sender as RadAutoCompleteBox;
            if (comboBox != null && !comboBox.IsDropDownOpen)
            {
                comboBox.Populate(comboBox.SearchText);
            }
        }
    }
}
