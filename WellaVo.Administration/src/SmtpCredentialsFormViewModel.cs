/*
 * Edits SMTP credentials kept as encrypted XML in a Setup row's BlobValue. InitModel finds the row
 * by the first entry of Parameters, ignoring case, decodes the bytes as UTF-8, decrypts the text
 * with Crypto and deserializes a SmtpCredentials; if there is no row or no blob, it starts from a
 * new instance. SetSettings then fills in a default port and derives IsSecure from
 * AuthenticationType. SaveChanges reverses the path: IsSecure back to AuthenticationType, then
 * serialize, encrypt and encode to bytes. CheckCommand opens a separate dialog for the current
 * Settings.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using WellaVo.Data.Helpers;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
  [Export]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class SmtpCredentialsFormViewModel : FormViewModelBase<Setup>
  {
    private SmtpCredentials settings;
    public SmtpCredentials Settings
    {
      get { return settings; }
      set
      {
        if (Equals(settings, value))
          return;

        settings = value;
        OnPropertyChanged(() => Settings);
      }
    }

    private bool isSecure;
    /// <summary>
    /// The view's flag for AuthenticationType; the two are synced only in SetSettings and
    /// SaveChanges.
    /// </summary>
    public bool IsSecure
    {
      get { return isSecure; }
      set
      {
        if (isSecure == value)
          return;

        isSecure = value;

        OnPropertyChanged(() => IsSecure);
      }
    }

    private DelegateCommand checkCommand;
    public DelegateCommand CheckCommand
    {
      get { return checkCommand; }
      set
      {
        if (Equals(checkCommand, value))
          return;

        checkCommand = value;
        OnPropertyChanged(() => CheckCommand);
      }
    }

    public SmtpCredentialsFormViewModel()
    {
      CheckCommand = new DelegateCommand(OnCheckCommand);
    }

    public void OnCheckCommand()
    {
      // Builds a controller for CheckSmtpCredentialsForm around the current Settings and shows its
      // dialog.
      FormController<SmtpCredentials, CheckSmtpCredentialsForm> controller
        = new FormController<SmtpCredentials, CheckSmtpCredentialsForm>(0, DataAction.None, null, Settings);
      controller.ShowDialog();
    }

    public override void InitModel()
    {
      var formName = Parameters[0] as string;
      EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(x.Name, formName, true) == 0);

      if (EditObject != null && EditObject.BlobValue != null)
      {
        var serializer = new XmlSerializer(typeof(SmtpCredentials));
        // Bytes are decoded as UTF-8 before decryption, the reverse of the order used in
        // SaveChanges.
        using (var decoded = new StringReader(new Crypto().Decrypt(Encoding.UTF8.GetString(EditObject.BlobValue))))
        {
          using (var reader = XmlReader.Create(decoded))
            Settings = (SmtpCredentials)serializer.Deserialize(reader);
        }
      }
      else
        Settings = new SmtpCredentials();

      // Runs for both loaded and new settings.
      SetSettings();
    }

    public override void SaveChanges()
    {
      // Only "STARTTLS" or "None" is ever written, so a stored type such as "SSL" reads as
      // IsSecure false and is saved back as "None".
      if (IsSecure)
        Settings.AuthenticationType = "STARTTLS";
      else
        Settings.AuthenticationType = "None";


      var serializer = new XmlSerializer(typeof(SmtpCredentials));

      var xmlString = XmlHelper.SerializeXmlString(Settings);
      xmlString = new Crypto().Encrypt(xmlString);
      EditObject.BlobValue = Encoding.UTF8.GetBytes(xmlString);

      base.SaveChanges();
    }

    protected override bool IsModelValid()
    {
      if (EditObject == null || Settings == null)
        return false;

      return true;
    }

    void SetSettings()
    {
      // A port of 0 is treated as unset and replaced with 25.
      if (Settings.Port == 0)
        Settings.Port = 25;
      // The comparison ignores case, so "starttls" also sets IsSecure.
      if (string.Compare(Settings.AuthenticationType, "STARTTLS", true) == 0)
        IsSecure = true;
      else
        IsSecure = false;
    }
  }
}
