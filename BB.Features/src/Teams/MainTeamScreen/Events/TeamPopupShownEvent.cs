using BB.Controllers;

namespace BB.Features.Teams.MainTeamScreen.Events
{
    /// <summary>
    /// Event raised when modal team popup tooltip was shown on screen
    /// </summary>
    internal class TeamPopupShownEvent : IEvent
    {
        /// <summary>
        /// Carries no data, so a single shared instance is used instead of constructing new ones.
        /// </summary>
        private TeamPopupShownEvent()
        {
        }

        public static readonly TeamPopupShownEvent Default = new TeamPopupShownEvent();
    }
}
