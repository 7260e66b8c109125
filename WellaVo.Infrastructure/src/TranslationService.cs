namespace WellaVo.Infrastructure
{
    using System;
    using WellaVo.Data;

    /// <summary>
    /// Translates a form's text into the user interface language through the web API, which
    /// uses the translator that the translator settings choose.
    /// </summary>
    public static class TranslationService
    {
        public static string Translate(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }

            var language = string.IsNullOrWhiteSpace(ApplicationSettings.UILanguage) ? "en" : ApplicationSettings.UILanguage;
            return WebApiClient.Instance.TranslateText(language, Uri.EscapeDataString(text));
        }
    }
}
