/*
 * Exposes tutorial settings: the friends-in-chat tutorial is available only once the FTUE
 * TapToOnline step is no longer available and the social network settings allow the chat tutorial,
 * plus a seconds threshold read from dynamic config.
 */
namespace BB.Bingo.RoomModules.Tutorial.Common
{
    using BB.Features.Bsn;
    using BB.Features.Ftue.Infrastructure;

    using global::DynamicConfig;

    internal class TutorialModuleSettings : ITutorialModuleSettings
    {
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IFtueInfoFacade _ftueInfoFacade;

        public TutorialModuleSettings(IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IDynamicConfig dynamicConfig,  IFtueInfoFacade ftueInfoFacade)
        {
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _ftueInfoFacade = ftueInfoFacade;

            // Read once at construction, so this instance keeps the value it got here even if the
            // config changes later.
            MinSecondsTillRoundStarts = dynamicConfig.Get<int>("friends_center:min_seconds_before_round_to_show_new_label");
        }

        public bool IsFriendsInChatTutorialAvailable => !_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.TapToOnline) && _bingoSocialNetworkSettings.IsChatTutorialAvailable;

        public int MinSecondsTillRoundStarts { get; }
    }
}
