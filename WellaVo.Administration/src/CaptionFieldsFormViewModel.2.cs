/*
 * Edits a Setup record whose Value holds a comma-separated list of caption field names. The
 * constructor fixes the list of offered names and starts with an empty selection. InitModel loads
 * the record named by the first entry of Parameters and splits its Value into SelectedFields, and
 * SaveChanges joins the selection back with commas before the base save.
 * SelectedItemChangedCommand recomputes IsValid when the view reports a selection change, and
 * IsModelValid accepts the form only when IsValid is true and at least one field is selected.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.Text;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
  [Export]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class CaptionFieldsFormViewModel : FormViewModelBase<Setup>
  {
    /// <summary>
    /// Starts true so a newly opened form is not flagged before the selection command first runs.
    /// </summary>
    private bool isValid = true;
    public bool IsValid
    {
      get
      {
        return isValid;
      }

      set
      {
        // Like the other setters, returns early on an equal value so no change notification is
        // raised.
        if (isValid == value)
          return;

        isValid = value;
        OnPropertyChanged(() => IsValid);
      }
    }

    private DelegateCommand selectedItemChangedCommand;
    public DelegateCommand SelectedItemChangedCommand
    {
      get
      {
        return selectedItemChangedCommand;
      }

      set
      {
        if (Equals(selectedItemChangedCommand, value))
          return;

        selectedItemChangedCommand = value;
        OnPropertyChanged(() => SelectedItemChangedCommand);
      }
    }

    private List<string> captionFields;
    /// <summary>
    /// The choices offered by the view; SelectedFields holds the subset that is stored.
    /// </summary>
    public List<string> CaptionFields
    {
      get
      {
        return captionFields;
      }

      set
      {
        if (Equals(captionFields, value))
          return;

        captionFields = value;
        OnPropertyChanged(() => CaptionFields);
      }
    }

    private ObservableCollection<string> selectedFields;
    public ObservableCollection<string> SelectedFields
    {
      get
      {
        return selectedFields;
      }

      set
      {
        if (Equals(selectedFields, value))
          return;

        selectedFields = value;
        OnPropertyChanged(() => SelectedFields);
      }
    }

    public CaptionFieldsFormViewModel()
    {
      SelectedItemChangedCommand = new DelegateCommand(OnSelectedItemChangedCommand);
      // Starts empty so Count can be read before InitModel finds a record.
      SelectedFields = new ObservableCollection<string>();
      CaptionFields = new List<string>
      {
        "DeviceNo",
        "Name",
        "Speed",
        "Heading",
        "ChassisNo",
        "PlateNumber",
        "T1",
        "T2",
        "T3",
        "T4",
        "Cash Desk Latitude",
        "Cash Desk Longitude",
        "Latitude",
        "Longitude",
        "Trailer",
        "Trans Am Latitude",
        "Trans Am Longitude",
        "Trans Am Speed",
        "V1",
        "V2",
        "V3",
        "V4",
        "V5",
        "V6",
        "Direction",
        "Ignition",
        "Voltage Battery",
        "Status"
      };
    }

    public override void InitModel()
    {
      var selectedItem = Parameters[0] as string;
      // The name is matched ignoring case; if no Setup row matches, EditObject stays null and
      // SelectedFields keeps its empty collection.
      EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(selectedItem, x.Name, true) == 0);

      if (EditObject != null)
        SelectedFields = SetSelectedFields();
    }

    public override void SaveChanges()
    {
      EditObject.Value = CombineSelectedFields();
      base.SaveChanges();
    }

    protected override bool IsModelValid()
    {
      if (!IsValid || this.SelectedFields == null || this.SelectedFields.Count == 0)
        return false;

      return true;
    }

    private ObservableCollection<string> SetSelectedFields()
    {
      if (EditObject == null)
        return null;

      var ret = new ObservableCollection<string>();
      // Split keeps empty and untrimmed entries, so "Name,,Speed" yields three items, one of them
      // empty, and "Name, Speed" yields " Speed" with its leading space.
      var collection = EditObject.Value.Split(',');
      foreach (var item in collection)
      {
        ret.Add(item);
      }

      return ret;
    }

    private string CombineSelectedFields()
    {
      // An empty selection is stored as an empty string.
      if (SelectedFields.Count == 0)
        return string.Empty;

      StringBuilder sb = new StringBuilder();

      for (int i = 0; i < SelectedFields.Count; i++)
      {
        sb.Append(SelectedFields[i]);

        // Puts a comma only between items, so ["Name","Speed"] becomes "Name,Speed" with no
        // trailing separator, the form that SetSelectedFields splits.
        if (i != SelectedFields.Count - 1)
          sb.Append(',');
      }

      return sb.ToString();
    }

    private void OnSelectedItemChangedCommand()
    {
      // The form is valid exactly when at least one field is selected.
      if (this.SelectedFields.Count > 0)
        IsValid = true;
      else
        IsValid = false;
    }
  }
}
