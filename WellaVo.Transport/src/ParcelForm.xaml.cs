/*
 * Code-behind for the parcel editing window, exported through MEF with a new instance per import.
 * When the view model is imported, the setter gives it the window's equipment grid and then makes
 * it the DataContext. The view model uses the grid to refocus it after equipment dialogs close.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

using Telerik.Windows;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Resources;
using WPFLocalizeExtension.Extensions;
using System.Windows;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Validation;

namespace WellaVo.Transport
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ParcelForm : BaseWindow
    {
        public ParcelForm()
        {
            InitializeComponent();
        }


        [Import]
        public ParcelFormViewModel ViewModel
        {
            get { return DataContext as ParcelFormViewModel; }

            set
            {
                // The grid is handed over before the DataContext is set. The setter assumes a
                // non-null view model, as MEF supplies on import.
                value.EquipmentGrid = equipmentGrid;
                DataContext = value;
            }
        }
    }
}
