namespace BB.Features.Chef.Popup.Common.Events
{
    /// <summary>
    /// Event sent on Chef <see cref="BB.Controllers.Controller"/> under maintenance.
    /// Could be triggered by the host Popup.
    /// </summary>
    public class ChefUnderMaintenanceEvent : ChefEvent
    {
        /// <summary>
        /// Private so that Default is the only instance and handlers may compare by reference; this
        /// one is raised by the host popup too.
        /// </summary>
        private ChefUnderMaintenanceEvent()
        {
        }
        
        public static readonly ChefUnderMaintenanceEvent Default = new ChefUnderMaintenanceEvent();
    }
}
