#region Using Directives
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
#endregion


namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for MicrosoftTranslatorForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class MicrosoftTranslatorForm : BaseWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftTranslatorForm"/> class.
        /// </summary>
        public MicrosoftTranslatorForm()
        {
            // The ViewModel import is filled after this constructor, so nothing here can use it
            // yet.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [Import]
        public MicrosoftTranslatorFormViewModel ViewModel
        {
            get
            {
                // There is no backing field. The view model lives only in DataContext, and any
                // other DataContext makes this return null.
                return DataContext as MicrosoftTranslatorFormViewModel;
            }

            set
            {
                DataContext = value;
            }
        }
    }
}
