/*
 * Code-behind for the company finance view, exported through MEF as a new instance per import. The
 * imported view model is stored as the DataContext and read back with an as-cast, which gives null
 * when the DataContext holds another type.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for CompanyFinanceForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CompanyFinanceForm
    {
        [Import]
        public CompanyFinanceFormViewModel ViewModel
        {
            get { return DataContext as CompanyFinanceFormViewModel; }
            set { DataContext = value; }
        }

        public CompanyFinanceForm()
        {
            InitializeComponent();
        }
    }
}
