namespace BB.Features.Chef.Popup.Common.Events
{
    /// <summary>
    /// Sent by Chef <see cref="BB.Controllers.Controller"/> when it is unavailable by any reason.
    /// </summary>
    public class ChefUnavailableEvent : ChefEvent
    {
        /// <summary>
        /// Private so that Default is the only instance and handlers may compare by reference.
        /// </summary>
        private ChefUnavailableEvent()
        {
        }
        
        public static readonly ChefUnavailableEvent Default = new ChefUnavailableEvent();
    }
}
