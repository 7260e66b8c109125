namespace WellaVo.Data
{
    /// <summary>
    /// The request that adds a user to a DocuWare group, or removes the user from it when
    /// AddOrRemove is false.
    /// </summary>
    public class DocuWareRoleUserJson
    {
        public DocuWareRoleUserJson(string userName, string docuWareGroupId, bool addOrRemove)
        {
            this.UserName = userName;
            this.DocuWareGroupId = docuWareGroupId;
            this.AddOrRemove = addOrRemove;
        }

        public string UserName { get; set; }

        public string DocuWareGroupId { get; set; }

        public bool AddOrRemove { get; set; }
    }
}
