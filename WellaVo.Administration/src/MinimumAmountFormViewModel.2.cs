/*
 * Edits a decimal amount stored as text in the Setup row named by the first entry of Parameters,
 * matched ignoring case. Parsing and saving both use the invariant culture, so the stored text
 * does not depend on the machine's locale. Only amounts above zero pass validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
  [Export]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class MinimumAmountFormViewModel : FormViewModelBase<Setup>
  {
    private decimal value;
    public decimal Value
    {
      get { return value; }
      set
      {
        if (EqualityComparer<decimal>.Default.Equals(this.value, value))
          return;
        this.value = value;
        OnPropertyChanged(() => Value);
      }
    }

    public string Culture
    {
      get
      {
        // Gives the view the name of the same culture that is used for parsing and saving.
        return CultureInfo.InvariantCulture.Name;
      }
    }

    public override void InitModel()
    {
      var selectedItem = Parameters[0] as string;
      EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(selectedItem, x.Name, true) == 0);
      decimal amount;

      // NumberStyles.Any accepts group separators, so "1,250.50" parses as 1250.50; text that
      // cannot be parsed leaves Value at 0.
      if (decimal.TryParse(EditObject.Value,NumberStyles.Any, CultureInfo.InvariantCulture, out amount))
        Value = amount;
    }

    public override void SaveChanges()
    {
      // Written back without group separators, so 1250.50 is stored as "1250.50".
      EditObject.Value = Value.ToString(CultureInfo.InvariantCulture);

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
