/*
 * Window exported through MEF, a new instance per import, whose injected view model serves as its
 * DataContext; its open-file handler loads the chosen file into that view model as UTF-16 text or
 * raw bytes, depending on the edited object's IsText flag, and records the path.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Windows;
using WellaVo.Infrastructure;
using Microsoft.Win32;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class DatabaseSettingsForm : BaseWindow
    {
        public DatabaseSettingsForm()
        {
            InitializeComponent();
        }

        [Import]
        public DatabaseSettingsFormViewModel ViewModel
        {
            // Yields null when DataContext holds another type.
            get { return DataContext as DatabaseSettingsFormViewModel; }
            set { DataContext = value; }
        }

        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Cancelling the dialog leaves the view model unchanged.
            if (openFileDialog.ShowDialog() == true)
            {
                if (ViewModel.EditObject.IsText)
                {
                    ViewModel.BlobValue = Encoding.Unicode.GetString(File.ReadAllBytes(openFileDialog.FileName));
                }
                else
                {
                    ViewModel.BlobByteValue = File.ReadAllBytes(openFileDialog.FileName);
                }

                ViewModel.PathText = openFileDialog.FileName;
            }
        }
    }
}
