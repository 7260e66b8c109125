/*
 * Telerik filtering behaviour that shows every item when the search text is empty or whitespace;
 * any other text is passed to the base FindMatchingItems unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FilteringBehavior = Telerik.Windows.Controls.FilteringBehavior;
using TextSearchMode = Telerik.Windows.Controls.TextSearchMode;

namespace WellaVo.Infrastructure
{
    public class ShowAllElementsOnEmptyStringFilteringBehavior : FilteringBehavior
    {
        public override IEnumerable<object> FindMatchingItems(string searchText, IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                // Keeps the original item order and removes only the items listed in escapedItems.
                return items.OfType<object>().Where(x => !escapedItems.Contains(x));
            }

            return base.FindMatchingItems(searchText, items, escapedItems, textSearchPath, textSearchMode);
        }
    }
}
