/*
 * A non-shared MEF window, so each import gets a new instance, whose imported view model is kept
 * as its DataContext for binding.
 */
#region

using System.ComponentModel.Composition;

#endregion

namespace WellaVo.Infrastructure
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ImportFileForm : BaseWindow
    {
        public ImportFileForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public ImportFileFormViewModel ViewModel
        {
            // Yields null, not an exception, when DataContext is unset or holds another type.
            get { return this.DataContext as ImportFileFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
