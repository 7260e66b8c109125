// Stand-in for Omu.ValueInjecter's StaticValueInjecter (not served): InjectFrom copies, from each
// source in turn, every public property whose name and type match a writable property of the target.
namespace Omu.ValueInjecter
{
    using System.Linq;
    using System.Reflection;

    public static class StaticValueInjecter
    {
        /// <summary>
        /// Copies the values of the source's properties onto the target's properties of the same
        /// name and type, and returns the target.
        /// </summary>
        public static object InjectFrom(this object target, params object[] source)
        {
            var targetProperties = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                .ToList();
            foreach (var item in source)
            {
                var sourceProperties = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0)
                    .ToList();
                foreach (var targetProperty in targetProperties)
                {
                    var sourceProperty = sourceProperties.FirstOrDefault(p => p.Name == targetProperty.Name && p.PropertyType == targetProperty.PropertyType);
                    if (sourceProperty != null)
                    {
                        targetProperty.SetValue(target, sourceProperty.GetValue(item, null), null);
                    }
                }
            }

            return target;
        }
    }
}
