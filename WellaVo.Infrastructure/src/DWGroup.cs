namespace WellaVo.Infrastructure
{
    /// <summary>
    /// A DocuWare group, by id and name.
    /// </summary>
    public class DWGroup
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
