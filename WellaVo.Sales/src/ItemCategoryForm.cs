/*
 * A window that MEF exports as non-shared, so each request builds a new instance whose imported
 * view model becomes its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ItemCategoryForm : BaseWindow
    {
        public ItemCategoryForm()
        {
            InitializeComponent();
        }

        [Import]
        public ItemCategoryFormViewModel ViewModel
        {
            // Yields null whenever the DataContext holds some other type.
            get => DataContext as ItemCategoryFormViewModel;
            set => DataContext = value;
        }
    }
}
