using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Provides user interaction with the <see cref="SchoolFormViewModel"/>.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SchoolForm : BaseWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchoolForm"/> class.
        /// </summary>
        public SchoolForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the school form's view model.
        /// </summary>
        /// <value>The school form's view model.</value>
        [Import]
        public SchoolFormViewModel ViewModel
        {
            // Returns null when DataContext holds anything other than a SchoolFormViewModel.
            get
            {
                return this.DataContext as SchoolFormViewModel;
            }

            // With a NonShared export, each import builds a new window, which MEF fills through
            // this setter.
            set
            {
                this.DataContext = value;
            }
        }
    }
}
