/*
 * Contract for loading localized resources and fetching text by key for a UI language.
 */
namespace WellaVo.Infrastructure.ResourceLoader
{
    public interface IResourceLoader
    {
        string UILanguage { get; set; }

        string GetText(string resourceKey);

        void LoadResources();
    }
}
