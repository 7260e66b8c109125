/*
 * Hosts the DocuWare login view model as this window's data context. Each time the view model is
 * imported, it installs a close callback that lets the view model's commands set this window's
 * dialog result and close it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;


namespace WellaVo
{
    /// <summary>
    ///     Interaction logic for DocuWareLoginForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DocuWareLoginForm
    {
        public DocuWareLoginForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public DocuWareLoginFormViewModel ViewModel
        {
            get => this.DataContext as DocuWareLoginFormViewModel;
            set
            {
                this.DataContext = value;

               // The callback is attached through the getter, which reads DataContext, so it must
               // come after DataContext is assigned.
               this.ViewModel.CloseAction = dialogResult =>
                {
                    this.DialogResult = dialogResult;
                    this.Close();
                };
           }
        }
    }
}
