/*
 * A window exported to MEF without sharing, so each request builds a new form bound to its
 * injected view model.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MapZoomForm : BaseWindow
    {
        public MapZoomForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backed by DataContext alone, with no separate field.
        /// </summary>
        [Import]
        public MapZoomFormViewModel ViewModel { get { return DataContext as MapZoomFormViewModel; } set { DataContext = value; } }
    }
}
