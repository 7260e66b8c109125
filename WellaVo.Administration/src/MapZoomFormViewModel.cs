/*
 * Edits the zoom level stored as text in the Setup row named XServer.CenterMapZoom, matched
 * ignoring case. InitModel parses it into Value, SaveChanges writes Value back as text, and only
 * positive values pass IsModelValid.
 */
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export]
  public class MapZoomFormViewModel : FormViewModelBase<Setup>
  {
    private int value;
    public int Value
    {
      get { return value; }
      set
      {
        if (this.value == value)
          return;

        this.value = value;
        OnPropertyChanged(()=> Value);
      }
    }

    public override void InitModel()
    {
      EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("XServer.CenterMapZoom", x.Name, true) == 0);
      int zoom;

      // Text that is not an integer leaves Value at its default 0, which IsModelValid rejects
      // until a positive number is entered.
      if (int.TryParse(EditObject.Value, out zoom))
        Value = zoom;
    }

    public override void SaveChanges()
    {
      EditObject.Value = Value.ToString();
      base.SaveChanges();
    }

    protected override bool IsModelValid()
    {
      if (Value <= 0)
        return false;

      return true;
    }
  }
}
