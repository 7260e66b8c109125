/*
 * A non-shared MEF window: every import gets a new instance, and the imported view model is kept
 * only as its DataContext.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration {

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CountryForm : BaseWindow {
        public CountryForm() {
            InitializeComponent();
        }

        [Import]
        public CountryFormViewModel ViewModel {
            get { return DataContext as CountryFormViewModel; }
            set { DataContext = value; }
        }
    }
}
