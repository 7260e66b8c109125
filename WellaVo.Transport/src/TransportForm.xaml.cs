/*
 * A window that MEF creates anew for each import; the imported view model becomes its DataContext,
 * and the getter returns null when DataContext holds another type.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using WellaVo.Infrastructure;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace WellaVo.Transport
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TransportForm : BaseWindow
    {
        public TransportForm()
        {
            InitializeComponent();
        }
        [Import]
        public TransportFormViewModel ViewModel { get { return this.DataContext as TransportFormViewModel; } set { DataContext = value; }}
    }
}
