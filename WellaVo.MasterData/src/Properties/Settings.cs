// The part's application settings: each value is read from the program's configuration
// (applicationSettings/WellaVo.MasterData.Properties.Settings) and falls back to its default.
using System.Configuration;

namespace WellaVo.MasterData.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("https://ec.europa.eu/taxation_customs/vies/services/checkVatService")]
        public string WellaVo_MasterData_eu_europa_ec_ViesVatCheck_checkVatService
        {
            get { return (string)this["WellaVo_MasterData_eu_europa_ec_ViesVatCheck_checkVatService"]; }
        }
    }
}
