// Stand-in for WPFLocalizeExtension (not served): splits the keys the code passes,
// "Assembly:Dictionary:Key", "Dictionary:Key" or "Key", into their three parts.
namespace WPFLocalizeExtension
{
    internal sealed class LocalizationKey
    {
        private LocalizationKey(string assembly, string dictionary, string key)
        {
            this.Assembly = assembly;
            this.Dictionary = dictionary;
            this.Key = key;
        }

        public string Assembly { get; }

        public string Dictionary { get; }

        public string Key { get; }

        /// <summary>
        /// Parts missing from the front of the key are taken from the defaults.
        /// </summary>
        public static LocalizationKey Parse(string fullKey, string defaultAssembly, string defaultDictionary)
        {
            var parts = (fullKey ?? string.Empty).Split(':');
            switch (parts.Length)
            {
                case 1:
                    return new LocalizationKey(defaultAssembly, defaultDictionary, parts[0]);
                case 2:
                    return new LocalizationKey(defaultAssembly, parts[0], parts[1]);
                default:
                    return new LocalizationKey(parts[0], parts[1], string.Join(":", parts, 2, parts.Length - 2));
            }
        }
    }
}
