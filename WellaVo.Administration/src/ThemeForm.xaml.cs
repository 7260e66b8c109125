/*
 * Hosts the theme dialog. Every request creates a new window, and the imported view model is
 * stored as DataContext for the XAML bindings.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for ThemeForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ThemeForm : BaseWindow
    {
        public ThemeForm()
        {
            InitializeComponent();
        }

        [Import]
        public ThemeFormViewModel ViewModel
        {
            get { return DataContext as ThemeFormViewModel; }
            set { DataContext = value; }
        }
    }
}
