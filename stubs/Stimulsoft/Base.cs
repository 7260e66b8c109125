// Stand-in for Stimulsoft.Base (the Stimulsoft Reports base library): the licence key holder and
// the JSON helper that the code names. JSON is handed on to Newtonsoft.Json.
namespace Stimulsoft.Base
{
    /// <summary>
    /// Holds the licence key the program reads at login. The stand-in verifies no key: every
    /// rendered document carries the unlicensed line (see StiReport.Render).
    /// </summary>
    public static class StiLicense
    {
        public static string Key { get; set; }
    }
}

namespace Stimulsoft.Base.Json
{
    public static class JsonConvert
    {
        public static string SerializeObject(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }

        public static T DeserializeObject<T>(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        }
    }
}
