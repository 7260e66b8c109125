/*
 * Per-request MEF-exported window for a sub-haulier, whose injected view model simply becomes its
 * DataContext for the XAML bindings.
 */
using WellaVo.Data;
using WellaVo.Infrastructure;
using WellaVo.MasterData;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for SubHaulierForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class SubHaulierForm : BaseWindow
    {
        public SubHaulierForm()
        {
            InitializeComponent();
        }

        [Import]
        public SubHaulierFormViewModel ViewModel
        {
            get
            {
                return this.DataContext as SubHaulierFormViewModel;
            }
            set
            {
                // Unlike the other forms, no controls are handed to the view model here, so it
                // works only through bindings.
                this.DataContext = value;                
            }
        }
    }
}
