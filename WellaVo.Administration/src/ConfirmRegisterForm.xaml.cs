/*
 * MEF creates this confirmation window anew per import, then injects its view model, which becomes
 * the DataContext and gets a CloseAction so view-model code can close the window.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using WellaVo.Data;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.PubSubEvents;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for ConfirmRegisterForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ConfirmRegisterForm : BaseWindow
    {
        public ConfirmRegisterForm()
        {
            InitializeComponent();
        }

        [Import]
        public ConfirmRegisterFormViewModel ViewModel
        {
            get
            {
                return DataContext as ConfirmRegisterFormViewModel;
            }
            set
            {
                SetViewModel(value);
            }
        }

        private void SetViewModel(ConfirmRegisterFormViewModel value)
        {
            DataContext = value;
            // The lambda captures this window, so invoking CloseAction later closes the instance
            // that set it.
            value.CloseAction = () => this.Close();
        }
    }
}
