using Newtonsoft.Json;

namespace WellaVo.Administration
{
    /// <summary>
    /// The archive service account of the "DocuWare.AdminUser" setting; ToString gives the JSON
    /// that DocuWareAdminUserFormViewModel encrypts and reads back.
    /// </summary>
    public class DocuWareUserJson
    {
        [JsonProperty("Username")]
        public string Username { get; set; }

        [JsonProperty("Password")]
        public string Password { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
