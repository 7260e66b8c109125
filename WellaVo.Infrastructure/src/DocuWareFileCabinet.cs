namespace WellaVo.Infrastructure
{
    /// <summary>
    /// A DocuWare file cabinet (archive), by id and name.
    /// </summary>
    public class DocuWareFileCabinet
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
