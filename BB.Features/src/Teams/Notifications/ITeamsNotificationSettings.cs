/*
 * Exposes timing values for team notifications: how long they are shown, and the lead times before
 * a round countdown.
 */
using System;

namespace BB.Features.Teams.Notifications
{
    public interface ITeamsNotificationSettings
    {
        TimeSpan ShowDuration { get; }
        TimeSpan ShowInvitesDuration { get; }
        TimeSpan DisableBeforeRoundCountdown { get; }
        TimeSpan DisableClaimButtonBeforeRoundCountdown { get; }
    }
}
