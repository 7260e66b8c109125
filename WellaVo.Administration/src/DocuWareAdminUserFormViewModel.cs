/*
 * Edits administrator user credentials kept as an encrypted blob in a Setup row. InitModel loads
 * the Setup by EditObjectId. When the blob is present, it decodes it as UTF-8, decrypts it with
 * Crypto and deserializes the JSON into User; otherwise User starts empty. The password box feeds
 * PasswordChangedCommand, which stores the password in User already encrypted. SaveChanges
 * encrypts the text from User.ToString and writes it back as UTF-8 bytes before the base save.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Newtonsoft.Json;
using System.ComponentModel.Composition;
using System.Linq;
using System.Security;
using System.Text;
using Telerik.Windows.Data;

namespace WellaVo.Administration
{
    [Export()]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DocuWareAdminUserFormViewModel : FormViewModelBase<Setup>
    {
        private Crypto crypto = new Crypto();
        private string json;
        private DocuWareUserJson user;
        private DelegateCommand<Telerik.Windows.Controls.RadPasswordBox> passwordChangedCommand;

        public DocuWareAdminUserFormViewModel()
        {
            PasswordChangedCommand = new DelegateCommand<Telerik.Windows.Controls.RadPasswordBox>(OnPasswordChangedCommand);
        }

        public DocuWareUserJson User
        {
            get { return user; }
            set
            {
                if (Equals(user, value))
                    return;

                user = value;
                OnPropertyChanged(() => User);
            }
        }

        public DelegateCommand<Telerik.Windows.Controls.RadPasswordBox> PasswordChangedCommand
        {
            get { return passwordChangedCommand; }
            set
            {
                if (Equals(passwordChangedCommand, value))
                    return;

                passwordChangedCommand = value;
                OnPropertyChanged(() => PasswordChangedCommand);
            }
        }

        public override void InitModel()
        {
            // FirstOrDefault yields null when no Setup has this Id, and the next line dereferences
            // it, so the row must exist.
            EditObject = DbContext.Setup.FirstOrDefault(x => x.Id == EditObjectId);
            if (EditObject.BlobValue != null)
            {
                json = crypto.Decrypt(Encoding.UTF8.GetString(EditObject.BlobValue));
                User = JsonConvert.DeserializeObject<DocuWareUserJson>(json);
            }
            else
            {
                User = new DocuWareUserJson();
            }
        }

        public override void SaveChanges()
        {
            // The password inside this text was already encrypted by OnPasswordChangedCommand, so
            // the stored blob holds it under two layers; InitModel removes only the outer one.
            string json = User.ToString();
            EditObject.BlobValue = Encoding.UTF8.GetBytes(new Crypto().Encrypt(json));

            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Invalid only when both username and password are blank; either one alone allows
            // saving.
            if (string.IsNullOrWhiteSpace(User.Username) && string.IsNullOrWhiteSpace(User.Password))
                return false;

            return true;
        }

        void OnPasswordChangedCommand(Telerik.Windows.Controls.RadPasswordBox passwordBox)
        {
            // An empty box stores null rather than an encrypted empty string.
            if(!string.IsNullOrEmpty(passwordBox.Password))
            {
                // Runs on each reported change, so User.Password holds the encrypted form of the
                // latest text the box sent.
                User.Password = crypto.Encrypt(passwordBox.Password);
            }
            else
            {
                User.Password = null;
            }
        }
    }
}
