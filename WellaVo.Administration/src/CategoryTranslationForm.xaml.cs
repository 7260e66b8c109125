/*
 * A window built anew for each MEF import, exposing its injected view model as the DataContext so
 * its bindings read from that model.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CategoryTranslationForm : BaseWindow {

        public CategoryTranslationForm() {
            InitializeComponent();
        }

        [Import]
        public CategoryTranslationFormViewModel ViewModel {
            get { return DataContext as CategoryTranslationFormViewModel; }
            set { DataContext = value; }
        }
    }
}
