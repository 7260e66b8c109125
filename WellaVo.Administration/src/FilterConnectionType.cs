using WellaVo.Data.Models;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Administration
{
    /// <summary>
    /// One choice of the filter connection combo box: the value and its localized name.
    /// </summary>
    public class FilterConnectionType
    {
        public FilterConnectionType(FilterConnectionTypeEnum type)
        {
            this.Type = type;
            this.Name = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + type);
        }

        public FilterConnectionTypeEnum Type { get; private set; }

        public string Name { get; private set; }
    }
}
