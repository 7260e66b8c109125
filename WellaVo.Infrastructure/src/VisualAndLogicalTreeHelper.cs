using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace WellaVo.Infrastructure
{
	/// <summary>
	/// Utility class for traversing visual and logical trees.
	/// </summary>
	public class VisualAndLogicalTreeHelper
	{
        /// <summary>
        /// Walks depth-first and lazily, so the tree is read only as the caller iterates. A parent
        /// is yielded before its descendants, and matching elements are still descended into, so
        /// nested matches are returned too. A null root gives an empty sequence.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj)
            where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    // A child is returned only when it is of type T, but the walk continues below
                    // every child whatever its type.
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a collection of child elements which are the logical children
        /// of the passed parent, and are of the specified type.
        /// </summary>
        /// <typeparam name="T">The child type.</typeparam>
        /// <param name="depObj">The parent whose children to locate.</param>
        /// <returns>The collection of children in the log tree of given type.</returns>
		public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                // Same depth-first, lazy order as the visual walk. A null root gives an empty
                // sequence.
                foreach (object rawChild in LogicalTreeHelper.GetChildren(depObj))
                {
                    // Logical children can be plain objects such as strings. Those are skipped and
                    // have no children to descend into.
                    if (rawChild is DependencyObject)
                    {
                        DependencyObject child = (DependencyObject)rawChild;
                        if (child is T)
                        {
                            yield return (T)child;
                        }

                        foreach (T childOfChild in FindLogicalChildren<T>(child))
                        {
                            yield return childOfChild;
                        }
                    }
                }
            }
        }
    }
}
