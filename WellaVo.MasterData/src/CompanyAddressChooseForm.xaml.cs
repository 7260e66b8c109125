/*
 * A MEF-exported window, created anew for each import, whose imported view model becomes its
 * DataContext so the XAML bindings resolve against it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class CompanyAddressChooseForm : BaseWindow
    {
        public CompanyAddressChooseForm()
        {
            InitializeComponent();
        }

        #region Property

        [Import]
        public CompanyAddressChooseViewModel ViewModel
        {
            // Yields null while DataContext is unset or holds another type.
            get { return DataContext as CompanyAddressChooseViewModel; }
            // MEF assigns this after the constructor, so bindings have no source during
            // InitializeComponent.
            set { DataContext = value; }
        }

        #endregion
    }
}
