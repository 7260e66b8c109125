// Stand-in for Prism's Microsoft.Practices.Prism.ViewModel namespace: PropertySupport, which turns a
// property expression such as () => Name into the property's name.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Microsoft.Practices.Prism.ViewModel
{
    public static class PropertySupport
    {
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException(nameof(propertyExpression));
            }
            var body = propertyExpression.Body as MemberExpression;
            var property = body?.Member as PropertyInfo;
            if (property == null)
            {
                throw new ArgumentException("The expression must access a property.", nameof(propertyExpression));
            }
            return property.Name;
        }
    }
}
