/*
 * Reads four notification timings from dynamic config once, at construction, each stored as whole
 * seconds and converted to a TimeSpan; the controller uses the two show durations as view display
 * times.
 */
using System;
using DynamicConfig;

namespace BB.Features.Teams.Notifications
{
    public class TeamsNotificationSettings : ITeamsNotificationSettings
    {
        public TimeSpan ShowDuration { get; }
        public TimeSpan ShowInvitesDuration { get; }
        public TimeSpan DisableBeforeRoundCountdown { get; }
        public TimeSpan DisableClaimButtonBeforeRoundCountdown { get; }

        public TeamsNotificationSettings(IDynamicConfig dynamicConfig)
        {
            // Config values are ints, so a value of 5 becomes a five-second duration and fractions
            // cannot be expressed.
            ShowDuration = TimeSpan.FromSeconds(dynamicConfig.Get<int>("teams:notifications_duration_s"));
            ShowInvitesDuration = 
                TimeSpan.FromSeconds(dynamicConfig.Get<int>("teams:invites_notifications_duration_s"));
            DisableBeforeRoundCountdown = 
                TimeSpan.FromSeconds(dynamicConfig.Get<int>("teams:disable_before_round_countdown_s"));
            DisableClaimButtonBeforeRoundCountdown = 
                TimeSpan.FromSeconds(dynamicConfig.Get<int>("teams:disable_claim_button_before_round_countdown_s"));
        }
    }
}
