// Stand-in for the DocuWare Platform server client (DocuWare.Platform.ServerClient and
// DocuWare.Services.Http.Client). No DocuWare server can be had, so the "server" is a folder:
// <folder>/store.json holds the organisations with their file cabinets (fields, dialogs,
// documents and their index fields), groups and users, and uploaded files are copied to
// <folder>/<cabinet id>/<document id>/. The folder is the DOCUWARE_STANDIN_FOLDER environment
// variable, else %LOCALAPPDATA%/DocuWare.StandIn/<server host>. A missing store is an empty server.
// A login is refused when the store lists users and none has that name and password.
namespace DocuWare.Services.Http.Client
{
    using System;
    using System.Net;

    public class HttpClientRequestException : Exception
    {
        public HttpClientRequestException(HttpStatusCode statusCode, string message)
            : base(message)
        {
            this.StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }
}

namespace DocuWare.Platform.ServerClient
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using DocuWare.Services.Http.Client;
    using Newtonsoft.Json;

    public enum DWFieldType
    {
        Text,
        Numeric,
        Decimal,
        Date,
        DateTime,
        Keywords,
        Memo,
        Table,
        String,
        Char,
        Double,
        Int,
        DT
    }

    public enum FileCabinetFieldScope
    {
        OnlyFileCabinet,
        System
    }

    public enum DialogTypes
    {
        Search,
        ResultList,
        StoreDialog,
        TaskList
    }

    public enum ConfigurationRight
    {
        UserCreation
    }

    public enum ItemChoiceType
    {
        String,
        Decimal,
        Int,
        DateTime
    }

    public class ServiceConnection
    {
        private readonly string folder;

        [JsonProperty]
        private List<Organization> organizations = new List<Organization>();

        private ServiceConnection(string folder)
        {
            this.folder = folder;
        }

        [JsonIgnore]
        public IEnumerable<Organization> Organizations
        {
            get { return this.organizations; }
        }

        public static ServiceConnection Create(Uri serviceUri, string userName, string password)
        {
            var folder = Environment.GetEnvironmentVariable("DOCUWARE_STANDIN_FOLDER");
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DocuWare.StandIn", serviceUri.Host);
            }

            var connection = new ServiceConnection(folder);
            var store = Path.Combine(folder, "store.json");
            if (File.Exists(store))
            {
                JsonConvert.PopulateObject(File.ReadAllText(store), connection);
            }

            var users = connection.organizations.SelectMany(x => x.UserList).ToList();
            if (users.Count > 0 && !users.Any(x => (x.Name == userName || x.EMail == userName) && x.Password == password))
            {
                throw new HttpClientRequestException(HttpStatusCode.Unauthorized, "The user name or password is incorrect.");
            }

            foreach (var organization in connection.organizations)
            {
                organization.Connection = connection;
                foreach (var cabinet in organization.Cabinets)
                {
                    cabinet.Connection = connection;
                    cabinet.Dialogs.ForEach(x => x.Cabinet = cabinet);
                }
            }

            return connection;
        }

        /// <summary>
        /// Does nothing in this stub, unlike the DocuWare client, whose Disconnect logs the session
        /// off the server. Here nothing stays open between calls, and each Create reads store.json
        /// again.
        /// </summary>
        public void Disconnect()
        {
        }

        public FileCabinet GetFileCabinet(string fileCabinetId)
        {
            return this.organizations.SelectMany(x => x.Cabinets).FirstOrDefault(x => x.Id == fileCabinetId);
        }

        internal string Folder
        {
            get { return this.folder; }
        }

        internal void Save()
        {
            Directory.CreateDirectory(this.folder);
            File.WriteAllText(Path.Combine(this.folder, "store.json"), JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }

    public class Organization
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public List<ConfigurationRight> ConfigurationRights { get; set; } = new List<ConfigurationRight>();

        [JsonProperty]
        internal List<FileCabinet> Cabinets { get; set; } = new List<FileCabinet>();

        [JsonProperty]
        internal List<Group> GroupList { get; set; } = new List<Group>();

        [JsonProperty]
        internal List<User> UserList { get; set; } = new List<User>();

        [JsonIgnore]
        internal ServiceConnection Connection { get; set; }

        /// <summary>
        /// Returns this same object in this stub, whereas the DocuWare client requests the
        /// organization again from the server. A change written to store.json by another connection
        /// is therefore not seen until the next Create.
        /// </summary>
        public Organization GetOrganizationFromSelfRelation()
        {
            return this;
        }

        public FileCabinets GetFileCabinetsFromFilecabinetsRelation()
        {
            return new FileCabinets { FileCabinet = this.Cabinets.ToList() };
        }

        /// <summary>
        /// Completes at once through Task.FromResult in this stub, where the DocuWare client
        /// performs an HTTP request, so awaiting it never yields.
        /// </summary>
        public Task<FileCabinets> GetFileCabinetsFromFilecabinetsRelationAsync()
        {
            return Task.FromResult(this.GetFileCabinetsFromFilecabinetsRelation());
        }

        public Task<Groups> GetGroupsFromGroupsRelationAsync()
        {
            return Task.FromResult(new Groups { Item = this.GroupList.ToList() });
        }

        public Users GetUsersFromUsersRelation()
        {
            return new Users { User = this.UserList.ToList() };
        }

        /// <summary>Adds the user, or returns null when one of that name exists.</summary>
        public User PostToUserInfoRelationForUser(NewUser newUser)
        {
            if (this.UserList.Any(x => string.Equals(x.Name, newUser.Name, StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }

            var user = new User { Id = Guid.NewGuid().ToString(), Name = newUser.Name, DbName = newUser.DbName, EMail = newUser.Email, Password = newUser.Password };
            this.UserList.Add(user);
            this.Connection.Save();
            return user;
        }
    }

    public class FileCabinets
    {
        public List<FileCabinet> FileCabinet { get; set; }
    }

    public class Groups
    {
        public List<Group> Item { get; set; }
    }

    public class Group
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }
    }

    public class Users
    {
        public List<User> User { get; set; }
    }

    public class User
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string DbName { get; set; }

        public string EMail { get; set; }

        [JsonProperty]
        internal string Password { get; set; }
    }

    public class NewUser
    {
        public string Name { get; set; }

        public string DbName { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }
    }

    public class FileCabinetField
    {
        public string DBFieldName { get; set; }

        public string DisplayName { get; set; }

        public bool NotEmpty { get; set; }

        public FileCabinetFieldScope Scope { get; set; }

        public DWFieldType DWFieldType { get; set; }
    }

    public class FileCabinet
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool IsBasket { get; set; }

        public List<FileCabinetField> Fields { get; set; } = new List<FileCabinetField>();

        [JsonProperty]
        internal List<DialogInfo> Dialogs { get; set; } = new List<DialogInfo>();

        [JsonProperty]
        internal List<Document> Documents { get; set; } = new List<Document>();

        [JsonIgnore]
        internal ServiceConnection Connection { get; set; }

        /// <summary>
        /// Returns the same cabinet instance in this stub instead of re-reading it from the server
        /// as the DocuWare client does.
        /// </summary>
        public FileCabinet GetFileCabinetFromSelfRelation()
        {
            return this;
        }

        public DialogInfos GetDialogInfosFromDialogsRelation()
        {
            return new DialogInfos { Dialog = this.Dialogs.ToList() };
        }

        public DialogInfos GetDialogInfosFromStoresRelation()
        {
            return new DialogInfos { Dialog = this.Dialogs.Where(x => x.Type == DialogTypes.StoreDialog).ToList() };
        }

        /// <summary>A search over every field of the cabinet.</summary>
        public Dialog GetDialogFromCustomSearchRelation()
        {
            return new Dialog(this, this.Fields.Select(x => new DialogField { DBFieldName = x.DBFieldName, DlgLabel = x.DisplayName, NotEmpty = x.NotEmpty, DWFieldType = x.DWFieldType }).ToList());
        }

        public Document GetDocument(int documentId)
        {
            var document = this.Documents.FirstOrDefault(x => x.Id == documentId);
            if (document != null)
            {
                document.Cabinet = this;
            }

            return document;
        }

        /// <summary>Stores the document with its index fields and a copy of each file.</summary>
        public Document UploadDocument(Document document, FileInfo[] files)
        {
            var stored = new Document { Id = this.Documents.Count == 0 ? 1 : this.Documents.Max(x => x.Id) + 1, Fields = document.Fields.ToList(), Cabinet = this };
            var folder = Path.Combine(this.Connection.Folder, this.Id, stored.Id.ToString());
            foreach (var file in files)
            {
                Directory.CreateDirectory(folder);
                file.CopyTo(Path.Combine(folder, file.Name), true);
                stored.FileNames.Add(file.Name);
            }

            this.Documents.Add(stored);
            this.Connection.Save();
            return stored;
        }
    }

    public class DialogInfos
    {
        public List<DialogInfo> Dialog { get; set; }
    }

    public class DialogInfo
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public DialogTypes Type { get; set; }

        [JsonProperty]
        internal List<DialogField> Fields { get; set; } = new List<DialogField>();

        [JsonIgnore]
        internal FileCabinet Cabinet { get; set; }

        public Dialog GetDialogFromSelfRelation()
        {
            return new Dialog(this.Cabinet, this.Fields);
        }

        public Document UploadDocument(Document document, FileInfo[] files)
        {
            return this.Cabinet.UploadDocument(document, files);
        }
    }

    public class DialogField
    {
        public string DBFieldName { get; set; }

        public string DlgLabel { get; set; }

        public bool NotEmpty { get; set; }

        public bool ReadOnly { get; set; }

        public DWFieldType DWFieldType { get; set; }
    }

    public class Dialog
    {
        private readonly FileCabinet cabinet;

        internal Dialog(FileCabinet cabinet, List<DialogField> fields)
        {
            this.cabinet = cabinet;
            this.Fields = fields;
        }

        public List<DialogField> Fields { get; private set; }

        /// <summary>The distinct values that the cabinet's documents hold in the field.</summary>
        public SelectListResult PostToSelectListRelationForSelectListResult(SelectListExpression expression)
        {
            var values = this.cabinet.Documents.SelectMany(x => x.Fields).Where(x => x.FieldName == expression.FieldName && x.Item != null)
                .Select(x => Convert.ToString(x.Item)).Distinct().OrderBy(x => x).ToList();
            return new SelectListResult { Value = values };
        }
    }

    public class SelectListExpression
    {
        public string FieldName { get; set; }
    }

    public class SelectListResult
    {
        public List<string> Value { get; set; }
    }

    public class Document
    {
        public int Id { get; set; }

        public List<DocumentIndexField> Fields { get; set; } = new List<DocumentIndexField>();

        [JsonProperty]
        internal List<string> FileNames { get; set; } = new List<string>();

        [JsonIgnore]
        internal FileCabinet Cabinet { get; set; }

        /// <summary>Replaces the values of the given fields and adds those the document lacks.</summary>
        public void UpdateIndexFields(List<DocumentIndexField> fields)
        {
            foreach (var field in fields)
            {
                this.Fields.RemoveAll(x => x.FieldName == field.FieldName);
                this.Fields.Add(field);
            }

            this.Cabinet.Connection.Save();
        }
    }

    public class DocumentIndexField
    {
        public string FieldName { get; set; }

        public object Item { get; set; }

        public ItemChoiceType ItemElementName { get; set; }

        public static DocumentIndexField Create(string fieldName, string value)
        {
            return new DocumentIndexField { FieldName = fieldName, Item = value, ItemElementName = ItemChoiceType.String };
        }

        public static DocumentIndexField Create(string fieldName, decimal value)
        {
            return new DocumentIndexField { FieldName = fieldName, Item = value, ItemElementName = ItemChoiceType.Decimal };
        }

        public static DocumentIndexField Create(string fieldName, int value)
        {
            return new DocumentIndexField { FieldName = fieldName, Item = value, ItemElementName = ItemChoiceType.Int };
        }

        public static DocumentIndexField Create(string fieldName, DateTime value)
        {
            return new DocumentIndexField { FieldName = fieldName, Item = value, ItemElementName = ItemChoiceType.DateTime };
        }
    }
}
