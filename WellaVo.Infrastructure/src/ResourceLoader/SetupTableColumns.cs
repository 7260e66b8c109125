namespace WellaVo.Infrastructure.ResourceLoader
{
    /// <summary>
    /// The names of the texts that the setup table's UI resources hold, as read through
    /// SetupTableResourceLoader.GetText(nameof(...)).
    /// </summary>
    public enum SetupTableColumns
    {
        CareGiver,
        CareRecipient
    }
}
