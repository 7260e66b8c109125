/*
 * Builds a window that MEF creates anew for each export request; its imported view model becomes
 * the data context that the XAML binds to.
 */
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Stimulsoft.Report;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for InvoiceCancellationForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class InvoiceCancellationForm : BaseWindow
    {
        public InvoiceCancellationForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// MEF fills this import after the constructor, so bindings have no view model while
        /// InitializeComponent runs.
        /// </summary>
        [Import]
        public InvoiceCancellationFormViewModel ViewModel
        {
            get
            {
                // Yields null if the data context holds any other type.
                return this.DataContext as InvoiceCancellationFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
