/*
 * Event data carrying the search text used to select a map item.
 */
using System;

namespace WellaVo.Infrastructure.Actions
{
    public class SelectMapItemEventArgs : EventArgs
    {
        public string SearchText { get; set; }
    }
}
