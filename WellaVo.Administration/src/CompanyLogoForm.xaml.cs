/*
 * Window that MEF exports fresh for each import. It lets the user pick a file and loads the file's
 * bytes and path into the injected view model, which also serves as DataContext.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using WellaVo.Infrastructure;
using Microsoft.Win32;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CompanyLogoForm : BaseWindow
    {
        public CompanyLogoForm()
        {
            InitializeComponent();
        }

        [Import]
        public CompanyLogoFormViewModel ViewModel
        {
            get { return this.DataContext as CompanyLogoFormViewModel; }
            set { this.DataContext = value; }
        }

        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            // ShowDialog returns a nullable bool, so only an explicit confirm counts; cancelling
            // leaves the blob and the path unchanged.
            if (open.ShowDialog() == true)
            {
                // The whole file is read into memory first, so the path text only changes after a
                // successful read.
                ViewModel.EditObject.BlobValue = File.ReadAllBytes(open.FileName);
                ViewModel.PathText = open.FileName;
            }
        }
    }
}
