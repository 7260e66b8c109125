/*
 * A window created by MEF as a separate instance per request. MEF fills ViewModel after
 * construction, and that model becomes the DataContext the XAML binds to.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for FileCabinetsAndSettingsForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FileCabinetsAndSettingsForm : BaseWindow
    {
        public FileCabinetsAndSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter uses an as cast, so it returns null when DataContext is unset or holds a
        /// different type.
        /// </summary>
        [Import]
        public FileCabinetsAndSettingsFormViewModel ViewModel { get { return this.DataContext as FileCabinetsAndSettingsFormViewModel; } set { this.DataContext = value; } }

        private void RadComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
