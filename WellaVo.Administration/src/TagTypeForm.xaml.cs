/*
 * Hosts the tag type dialog. Each request gets a fresh window, and the view model MEF imports is
 * assigned as DataContext so the bindings find it.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for TagTypeForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TagTypeForm : BaseWindow
    {
        public TagTypeForm()
        {
            InitializeComponent();
        }

        [Import]
        public TagTypeFormViewModel ViewModel
        {
            get { return DataContext as TagTypeFormViewModel; }
            set { DataContext = value; }
        }
    }
}
