/*
 * A window exported through MEF and created anew for each import (NonShared). The imported
 * ViewModel is stored only as the DataContext that the XAML binds to, and reading it gives null if
 * another type of object is the DataContext.
 */
using System.ComponentModel.Composition;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Interaction logic for WareHouseIssueNoteWarningForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WareHouseIssueNoteWarningForm : BaseWindow
    {
        public WareHouseIssueNoteWarningForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public WareHouseIssueNoteWarningFormViewModel ViewModel
        {
            get { return this.DataContext as WareHouseIssueNoteWarningFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
