/*
 * A window for company services, built anew for each import, whose DataContext holds the imported
 * view model; its collapse handler reopens expanders so they stay open.
 */
using System.ComponentModel.Composition;
using Telerik.Windows;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;
using System.Windows.Controls;
using System.Windows;
using WPFLocalizeExtension.Engine;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CompanyServiceForm :  BaseWindow
    {
        public CompanyServiceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter yields null when DataContext holds another type.
        /// </summary>
        [Import]
        public CompanyServiceFormViewModel ViewModel { get => DataContext as CompanyServiceFormViewModel ; set => DataContext = value; }
       
        #region BindingProperty

        private void RadExpander_Collapsed(object sender, RadRoutedEventArgs e)
        {
            RadExpander rle = e.OriginalSource as RadExpander;
            // Event sources that are not expanders are ignored.
            if (rle == null)
            {
                return;
            }
            rle.IsExpanded = true;
        }
        #endregion
    }
}
