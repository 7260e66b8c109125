/*
 * MEF creates this registration-info window anew per import, then injects its view model, which
 * becomes the DataContext and receives a CloseAction that closes this window.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using WellaVo.Data;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.PubSubEvents;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for RegitrationInfoForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class RegitrationInfoForm : BaseWindow
    {
        public RegitrationInfoForm()
        {
            InitializeComponent();
        }

        [Import]
        public RegitrationInfoFormViewModel ViewModel
        {
            get
            {
                return DataContext as RegitrationInfoFormViewModel;
            }
            set
            {
                SetViewModel(value);
            }
        }

        private void SetViewModel(RegitrationInfoFormViewModel value)
        {
            DataContext = value;
            // Needs a non-null value, since this assignment dereferences it; the captured lambda
            // closes this particular window when the view model calls it.
            value.CloseAction = () => this.Close();
        }
    }
}
