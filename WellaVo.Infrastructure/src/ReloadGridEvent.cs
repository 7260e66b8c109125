/*
 * Two shared instances of this class act as publish points: listeners subscribe to an instance's
 * event, and any caller raises it through that same instance.
 */
using System;

namespace WellaVo.Infrastructure
{
    public class ReloadGridEvent
    {
        private ReloadGridEvent()
        {

        }

        public event EventHandler reloadGridEvent;
        /// <summary>
        /// Each instance carries both events, so a handler added to Instance.reloadMapEvent never
        /// runs when MapInstance.RaiseMapEvent is called. Subscribe and raise on the same instance.
        /// </summary>
        static ReloadGridEvent reloadGridInstance = new ReloadGridEvent();
        public static ReloadGridEvent Instance
        {
            get { return reloadGridInstance; }
        }

        public event EventHandler reloadMapEvent;
        static ReloadGridEvent reloadMapInstance = new ReloadGridEvent();
        public static ReloadGridEvent MapInstance
        {
            get { return reloadMapInstance; }
        }

        public void RaiseEvent(object sender, EventArgs e)
        {
            // A null sender suppresses the call, and so does an event with no subscribers.
            if (sender != null && reloadGridEvent != null)
            {
                reloadGridEvent(sender, e);
            }
        }
        
        public void RaiseMapEvent(object sender, EventArgs e)
        {
            if (sender != null && reloadMapEvent != null)
            {
                reloadMapEvent(sender, e);
            }
        }

    }
}
