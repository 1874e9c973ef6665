/*
 * Holds teams feature flags for the feature, chat, notifications, invitation disclaimer, bonus
 * handling and gifts, plus the unlock level as an integer.
 */
namespace BB.Features.Teams.Common
{
    public interface ITeamsSettings
    {
        bool IsFeatureActive { get; }

        bool IsChatFeatureActive { get; }

        bool IsNotificationsFeatureActive { get; }
        
        int UnlockLevel { get; }

        bool IsInvitationDisclaimerEnabled { get; }

        bool IsBonusHandlingEnabled { get; }
        
        bool IsGiftsFeatureActive { get; }
    }
}
