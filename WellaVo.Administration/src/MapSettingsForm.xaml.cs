/*
 * A non-shared MEF part: each import gets its own window, whose DataContext is the imported view
 * model.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MapSettingsForm : BaseWindow
    {
        public MapSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF injects this after the constructor, so DataContext is still empty while
        /// InitializeComponent runs.
        /// </summary>
        [Import]
        public MapSettingsFormViewModel ViewModel { get { return DataContext as MapSettingsFormViewModel; } set { DataContext = value; } }
    }
}
