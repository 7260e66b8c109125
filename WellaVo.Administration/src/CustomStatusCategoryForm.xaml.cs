#region Using Directives
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;
#endregion

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for CustomStatusCategoryForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CustomStatusCategoryForm : BaseWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomStatusCategoryForm"/> class.
        /// </summary>
        public CustomStatusCategoryForm()
        {
            // NonShared gives each export request a new window. The view model arrives only after
            // this constructor.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [Import]
        public CustomStatusCategoryFormViewModel ViewModel
        {
            get
            {
                // The cast yields null rather than throwing if DataContext is of another type.
                return DataContext as CustomStatusCategoryFormViewModel;
            }

            set
            {
                DataContext = value;
            }
        }
    }
}
