namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Explicit numbers keep stored or passed values stable if members are reordered.
    /// </summary>
    public enum DataAction
    {
        Create = 0,
        Read = 1,
        Update = 2,
        Delete = 3,
        View = 4,
        EditLink = 5,
        Copy = 6
    }
}
