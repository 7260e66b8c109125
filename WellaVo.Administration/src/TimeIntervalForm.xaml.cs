/*
 * MEF creates a separate window per request and injects its view model, which is kept as the
 * DataContext.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TimeIntervalForm : BaseWindow
    {
        public TimeIntervalForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null if DataContext isn't this view model type.
        /// </summary>
        [Import]
        public TimeIntervalFormViewModel ViewModel { get { return DataContext as TimeIntervalFormViewModel; } set { DataContext = value; } }


    }
}
