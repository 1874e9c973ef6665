namespace BB.Features.Chef.Popup.Common.Events
{
    /// <summary>
    /// Event sent on Chef <see cref="BB.Controllers.Controller"/> close. Could be triggered by the host Popup.
    /// </summary>
    public class ChefIsClosedEvent : ChefEvent
    {
        /// <summary>
        /// Private so that Default is the only instance and handlers may compare by reference.
        /// </summary>
        private ChefIsClosedEvent()
        {
        }

        public static readonly ChefIsClosedEvent Default = new ChefIsClosedEvent();
    }
}
