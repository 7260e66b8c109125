/*
 * A MEF-exported window, built anew per import, that takes its imported view model as data
 * context, gives it a close callback if none is set, then loads its data.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo
{
  [Export]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public partial class OptionsForm : BaseWindow
  {
    public OptionsForm() : base()
    {
      InitializeComponent();
    }

    [Import]
    public OptionsFormViewModel ViewModel
    {
      get { return this.DataContext as OptionsFormViewModel; }
      set
      {
        SetViewModel(value);
        // The getter reads back the model just stored, so LoadData runs only after CloseAction is
        // in place.
        ViewModel.LoadData();
      }
    }

    private void SetViewModel(OptionsFormViewModel value)
    {
      this.DataContext = value;
      //servizi deviono inizializzati prima di LoadData
      if (value.CloseAction == null)
        value.CloseAction = () => this.Close();
    }
  }
}
