using BB.Controllers;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Events
{
    /// <summary>
    /// The event is raised after team group game cycle controller is created.
    /// </summary>
    public class TeamGameCycleCreatedEvent : IEvent
    {
    }
}
