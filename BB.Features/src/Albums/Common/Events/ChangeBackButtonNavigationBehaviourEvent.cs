/*
 * Event that carries whether back-button navigation should be on or off.
 */
using BB.Controllers;

namespace BB.Features.Albums.Common.Events
{
    public class ChangeBackButtonNavigationBehaviourEvent : IEvent
    {
        #region Fields

        public readonly bool BackNavigationEnabled;

        #endregion Fields

        /// <summary>
        /// The constructor is private, so Enabled and Disabled are the only two instances and
        /// callers use them instead of creating new ones.
        /// </summary>
        ChangeBackButtonNavigationBehaviourEvent(bool backNavigationEnabled)
        {
            BackNavigationEnabled = backNavigationEnabled;
        }

        #region Static

        public static readonly ChangeBackButtonNavigationBehaviourEvent Enabled = new ChangeBackButtonNavigationBehaviourEvent(true);
        public static readonly ChangeBackButtonNavigationBehaviourEvent Disabled = new ChangeBackButtonNavigationBehaviourEvent(false);
        
        #endregion Static
    }
}
