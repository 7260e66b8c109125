/*
 * A new window is made per MEF request, and after the constructor loads the XAML, MEF assigns
 * ViewModel, which is kept only as DataContext.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class YandexTranslatorForm : BaseWindow
    {
        public YandexTranslatorForm()
        {
            InitializeComponent();
        }

        [Import]
        public YandexTranslatorFormViewModel ViewModel
        {
            get
            {
                // The cast yields null rather than throwing if DataContext holds something else.
                return DataContext as YandexTranslatorFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
