/*
 * For each source item, creates a new TTo, copies matching properties into it with ValueInjecter,
 * and adds it to the target. Returns the same collection, and existing items are kept.
 */
using System.Collections.Generic;
using Omu.ValueInjecter;


namespace WellaVo.Infrastructure
{
    public static class ICollectionExt
    {
        public static ICollection<TTo> InjectFrom<TFrom, TTo>(this ICollection<TTo> to, IEnumerable<TFrom> from) where TTo : new()
        {
            foreach (var o in from)
            {
                var instance = new TTo();
                instance.InjectFrom(o);
                to.Add(instance);
            }
            return to;
        }
    }
}
