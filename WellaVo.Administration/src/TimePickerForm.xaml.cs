/*
 * Code-behind for the time-picker window. It has no logic of its own; MEF creates a new instance
 * per import and sets the imported view model as the DataContext for the XAML bindings.
 */
using System.Windows;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TimePickerForm : BaseWindow
    {
        public TimePickerForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Reading this returns null if the DataContext is not a TimePickerFormViewModel.
        /// </summary>
        [Import]
        public TimePickerFormViewModel ViewModel
        {
            get
            {
                return this.DataContext as TimePickerFormViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
