/*
 * WPF window exported via MEF as NonShared, so each import gets its own instance whose DataContext
 * is the injected view model.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for ReasonTemplateForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ReasonTemplateForm : BaseWindow
    {
        #region Construcors
        public ReasonTemplateForm()
        {
            InitializeComponent();
        }
        #endregion
        #region Properties
        [Import]
        public ReasonTemplateFormViewModel ViewModel
        {
            get { return this.DataContext as ReasonTemplateFormViewModel; }
            // MEF sets this import after the constructor finishes, leaving DataContext empty until
            // then.
            set { this.DataContext = value; }
        }
        #endregion
    }
}
