/*
 * A window exported to MEF, with a new instance for each import, whose XAML bindings run against
 * an injected view model.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CancelStartTimeDifferenceForm : BaseWindow
    {
        public CancelStartTimeDifferenceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting this replaces DataContext, so the bindings switch to the new model.
        /// </summary>
        [Import]
        public CancelStartTimeDifferenceFormViewModel ViewModel { get { return DataContext as CancelStartTimeDifferenceFormViewModel; } set { DataContext = value; } }


    }
}
