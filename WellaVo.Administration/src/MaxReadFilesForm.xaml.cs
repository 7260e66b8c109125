/*
 * WPF window that MEF creates anew for each import, with its injected view model stored as the
 * DataContext that the XAML binds to.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for MaxReadFilesForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MaxReadFilesForm : BaseWindow
    {
        #region Constructors
        public MaxReadFilesForm()
        {
            InitializeComponent();
        }
        #endregion
        #region Properties
        [Import]
        public MaxReadFilesFormViewModel ViewModel
        {
            // The as cast returns null, not an exception, when DataContext holds another type.
            get { return this.DataContext as MaxReadFilesFormViewModel; }
            set { this.DataContext = value; }
        }
        #endregion
    }
}
