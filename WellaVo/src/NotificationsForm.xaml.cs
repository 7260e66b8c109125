/*
 * A window exported through MEF, with a new instance per import, whose imported view model becomes
 * its data context so bindings resolve against it.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;


namespace WellaVo
{
  [Export]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public partial class NotificationsForm : BaseWindow
  {
    public NotificationsForm() : base()
    {
      InitializeComponent();
    }

    [Import]
    public NotificationsFormViewModel ViewModel
    {
      get { return this.DataContext as NotificationsFormViewModel; }
      set { this.DataContext = value; }
    }
  }
}
