// Stand-in for WPFLocalizeExtension's LocExtension (not served): "{lex:Loc Assembly:Dictionary:Key}"
// in XAML, or "{lex:Loc Key}" under ResxLocalizationProvider's defaults, and
// LocExtension.GetLocalizedValue<T>(key) in code, give the resource value for
// LocalizeDictionary's culture. Targets set from XAML follow later culture changes.
namespace WPFLocalizeExtension.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Markup;
    using System.Xaml;
    using WPFLocalizeExtension.Engine;
    using WPFLocalizeExtension.Providers;

    [MarkupExtensionReturnType(typeof(object))]
    public class LocExtension : MarkupExtension
    {
        private static readonly List<LocalizedTarget> targets = new List<LocalizedTarget>();

        static LocExtension()
        {
            LocalizeDictionary.Instance.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(LocalizeDictionary.Culture))
                {
                    UpdateTargets();
                }
            };
        }

        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            this.Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        /// <summary>
        /// Gets the value of the full key "Assembly:Dictionary:Key" for LocalizeDictionary's
        /// culture, or default(T) when it cannot be found or is not a T.
        /// </summary>
        public static T GetLocalizedValue<T>(string key)
        {
            var value = ResxResources.GetLocalizedObject(LocalizationKey.Parse(key, null, null), LocalizeDictionary.Instance.Culture);
            return value is T ? (T)value : default(T);
        }

        /// <summary>
        /// As GetLocalizedValue(key), with the value passed through the converter when one is given.
        /// </summary>
        public static T GetLocalizedValue<T>(string key, IValueConverter converter, object converterParameter = null)
        {
            var culture = LocalizeDictionary.Instance.Culture;
            var value = ResxResources.GetLocalizedObject(LocalizationKey.Parse(key, null, null), culture);
            if (converter != null)
            {
                value = converter.Convert(value, typeof(T), converterParameter, culture);
            }

            return value is T ? (T)value : default(T);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var valueTarget = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            var root = (serviceProvider?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject as DependencyObject;
            var targetObject = valueTarget?.TargetObject as DependencyObject;

            // While XAML is read the target is not yet in the tree, so the defaults set on the
            // root element are read from the root.
            string defaultAssembly = null;
            string defaultDictionary = null;
            foreach (var source in new[] { targetObject, root })
            {
                if (source != null)
                {
                    defaultAssembly = defaultAssembly ?? ResxLocalizationProvider.GetDefaultAssembly(source);
                    defaultDictionary = defaultDictionary ?? ResxLocalizationProvider.GetDefaultDictionary(source);
                }
            }

            var key = LocalizationKey.Parse(this.Key, defaultAssembly, defaultDictionary);
            var targetProperty = valueTarget?.TargetProperty as DependencyProperty;
            if (targetObject != null && targetProperty != null)
            {
                lock (targets)
                {
                    targets.RemoveAll(t => !t.Target.TryGetTarget(out _));
                    targets.Add(new LocalizedTarget(targetObject, targetProperty, key));
                }
            }

            return ResxResources.GetLocalizedObject(key, LocalizeDictionary.Instance.Culture);
        }

        private static void UpdateTargets()
        {
            LocalizedTarget[] current;
            lock (targets)
            {
                current = targets.ToArray();
            }

            foreach (var localized in current)
            {
                localized.Update();
            }
        }

        private sealed class LocalizedTarget
        {
            public LocalizedTarget(DependencyObject target, DependencyProperty property, LocalizationKey key)
            {
                this.Target = new WeakReference<DependencyObject>(target);
                this.Property = property;
                this.Key = key;
            }

            public WeakReference<DependencyObject> Target { get; }

            public DependencyProperty Property { get; }

            public LocalizationKey Key { get; }

            public void Update()
            {
                DependencyObject target;
                if (this.Target.TryGetTarget(out target))
                {
                    var value = ResxResources.GetLocalizedObject(this.Key, LocalizeDictionary.Instance.Culture);
                    target.Dispatcher.Invoke(() => target.SetValue(this.Property, value));
                }
            }
        }
    }
}
