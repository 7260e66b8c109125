/*
 * Holds connection settings for a Microsoft Translator service, and Newtonsoft.Json binds each
 * property to a JSON key of the same name.
 */
using Newtonsoft.Json;

namespace WellaVo.Data.TranslationService
{
    public class MicrosoftTranslatorSettings
    {
        [JsonProperty("ConnectionType")]
        public string ConnectionType { get; set; }

        [JsonProperty("TranslatorURL")]
        public string TranslatorURL { get; set; }

        [JsonProperty("Endpoint")]
        public string Endpoint { get; set; }

        [JsonProperty("Key")]
        public string Key { get; set; }
    }
}
