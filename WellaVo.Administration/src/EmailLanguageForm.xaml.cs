/*
 * A non-shared MEF part where each request builds a new window, which keeps its imported view
 * model only in DataContext.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class EmailLanguageForm : BaseWindow
    {
        public EmailLanguageForm()
        {
            InitializeComponent();
        }

        [Import]
        public EmailLanguageFormViewModel ViewModel
        {
            get
            {
                // Yields null before MEF sets the import, or if DataContext has been replaced by
                // another type.
                return DataContext as EmailLanguageFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
