/*
 * Edits a time of day stored as "HH:mm" text in the Setup row named by the first entry of
 * Parameters, matched ignoring case. The text is parsed into a nullable DateTime for the picker,
 * and IsModelValid requires a value before saving.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export]
  public class TimePickerFormViewModel : FormViewModelBase<Setup>
  {
    private DateTime? selectedvalue;
    public DateTime? SelectedValue
    {
      get { return selectedvalue; }
      set
      {
        if (selectedvalue == value)
          return;

        selectedvalue = value;
        OnPropertyChanged(() => SelectedValue);
      }
    }

    public override void InitModel()
    {
      var selectedItem = Parameters[0] as string;
      EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(selectedItem, x.Name, true) == 0);

      DateTime time;

      // A time-only string such as "07:30" parses to that time on the current date; blank or
      // unparseable text leaves SelectedValue null, so the form stays invalid until a time is
      // picked.
      if (EditObject != null && !string.IsNullOrWhiteSpace(EditObject.Value) && DateTime.TryParse(EditObject.Value, out time))
        SelectedValue = time;
    }

    public override void SaveChanges()
    {
      // Keeps only hours and minutes in 24-hour form and drops the date, so 19:05:42 is stored as
      // "19:05".
      EditObject.Value = SelectedValue.Value.ToString("HH:mm");
      base.SaveChanges();
    }

    protected override bool IsModelValid()
    {
      if (!SelectedValue.HasValue)
        return false;

      return true;
    }
  }
}
