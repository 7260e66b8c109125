/*
 * Name and value pair that stores one setting as a string.
 */
namespace WellaVo.Data.Models
{
    public class ValteMexSetting
    {
        public string Name { get; set; }
        public string SettingValue { get; set; }
    }
}
