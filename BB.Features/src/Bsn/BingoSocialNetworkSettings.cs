/*
 * Exposes the social-network feature switches as computed properties. Each read goes back to
 * feature flags, dynamic config, tutorial progress, session or authentication state, and only the
 * login-suggestion flag is kept as state. Many properties build on each other: relations need both
 * the friends flag and the social-interaction flag, and the new friends center and its tutorials
 * build on relations. As a feature-flags observer registered in the constructor and unregistered
 * in Dispose, it turns changes to four flags into the NotificationsFeatureUpdated and
 * MajorFeatureUpdated events. It also resets the login-suggestion setting the first time the
 * profile flag is seen switching on.
 */
using System;
using BB.Features;
using BB.Features.Communication;
using BB.Features.FeatureFlags;
using BB.Features.IdentityVerification;
using BB.Features.Settings;
using BB.Features.Tutorial.Steps;
using BB.Utils;
using DynamicConfig;
using JetBrains.Annotations;

namespace BB.Features.Bsn
{
    public class BingoSocialNetworkSettings : IBingoSocialNetworkSettings, IFeatureFlagsObserver
    {
        /// <summary>
        /// Feature-flag keys checked through the facade. Only the profile, friends, notifications
        /// and social-interaction keys are reported as observed by IsFeatureFlagObserved.
        /// </summary>
        private const string ProfileFeature = "bingo_social_network";
        private const string FriendsFeature = "bingo_social_network_friends";
        private const string FriendsNotificationsFeature = "bingo_social_network_notifications";
        private const string SyncFacebookFriendsFeature = "bingo_social_network_sync_fb_friends";
        private const string SocialInteractionFeature = "bingo_social_interaction_enabled";
        private const string OnlyInternalFriendsFeature = "bsn_only_internal_friends_enabled";
        private const string SyncConsentFeature = "bsn_consent_phase_enabled";
        private const string FacebookFeaturesDisabled = "bsn_fb_features_disabled";
        private const string NewFriendsCenterFeature = "new_friends_center_enabled";
        private const string SendGiftsOnlyFeature = "bsn_send_gifts_only_enabled";
        private const string SyncFriendsFeature = "bsn_sync_phase_enabled";
        private const string NfcPlayingFriendsEnabled = "nfc_playing_friends_enabled";
        private const string NfcOnlineFriendsEnabled = "nfc_online_friends_enabled";
        /// <summary>
        /// Fallback for CheckUpdateOnlineFriendsCountdown in milliseconds: 120000 ms gives a
        /// two-minute countdown when the config key cannot be read.
        /// </summary>
        private const int DefaultTimeForUpdateOnlineFriendsAmount = 120000;
        
        /// <summary>
        /// True when the profile flag was off at construction. It is cleared the first time the
        /// flag is seen on, so the login-suggestion reset in OnFeatureFlagChanged happens at most
        /// once per instance.
        /// </summary>
        private bool _shouldShowLoginSuggestion;

        private readonly ITutorialStepsRepository _tutorialStepsRepository;
        private readonly ServerSession _serverSession;
        private readonly GameSession _gameSession;
        private readonly IDynamicConfig _dynamicConfig;
        private readonly IFeatureFlagsFacade _facade;
        private readonly TransientSessionSettings _settings;
        private readonly AuthenticationInfo _authenticationInfo;

        public BingoSocialNetworkSettings([NotNull] ITutorialStepsRepository tutorialStepsRepository, [NotNull] ServerSession serverSession,
            [NotNull] GameSession gameSession, [NotNull] IDynamicConfig dynamicConfig, [NotNull] IFeatureFlagsFacade facade, [NotNull] TransientSessionSettings settings,
            [NotNull] AuthenticationInfo authenticationInfo)
        {
            _tutorialStepsRepository = tutorialStepsRepository;
            _serverSession = serverSession;
            _gameSession = gameSession;
            _dynamicConfig = dynamicConfig;
            _facade = facade;
            _settings = settings;
            _authenticationInfo = authenticationInfo;
            // Reads the profile flag before registering as an observer. If it is already on here,
            // no later flag change resets the login suggestion.
            _shouldShowLoginSuggestion = !IsProfileFeatureActive;

            // Paired with UnregisterObserver in Dispose.
            _facade.RegisterObserver(this);
        }

        /// <summary>
        /// Read from dynamic config on every access. When TryGet fails, the two-minute default is
        /// used instead.
        /// </summary>
        public TimeSpan CheckUpdateOnlineFriendsCountdown =>
            _dynamicConfig.TryGet<int>("new_friends_center:update_online_friends_countdown_ms", out var result)
                ? TimeSpan.FromMilliseconds(result)
                : TimeSpan.FromMilliseconds(DefaultTimeForUpdateOnlineFriendsAmount);

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody subscribed.
        /// </summary>
        public event Action NotificationsFeatureUpdated = () => { };
        public event Action MajorFeatureUpdated = () => { };

        /// <summary>
        /// Stops being true as soon as any condition fails, for example once the SetProfileFtue
        /// step is marked completed or the session gets a social network id.
        /// </summary>
        public bool IsFirstTimeUserExperienceFlowAvailable =>
            IsProfileFeatureActive && !_gameSession.HasSocialNetworkId && !_tutorialStepsRepository.IsStepCompleted(TutorialStepId.SetProfileFtue);

        /// <summary>
        /// The same flow limited to players whose login is not their first, so on a first login
        /// only IsFirstTimeUserExperienceFlowAvailable can be true.
        /// </summary>
        public bool IsExtendedFirstTimeUserExperienceFlowAvailable =>
            IsFirstTimeUserExperienceFlowAvailable && !_serverSession.FirstLogin;

        /// <summary>
        /// Sync is needed only for returning players while the profile flag is on.
        /// </summary>
        public bool IsSyncRequired => IsProfileFeatureActive && !_serverSession.FirstLogin;

        public bool IsProfileFeatureActive => _facade.IsFeatureEnabled(ProfileFeature);

        /// <summary>
        /// Relations require two flags. Turning off social interaction therefore also turns off
        /// this property and every property below that depends on it, such as the new friends
        /// center and its tutorials.
        /// </summary>
        public bool IsRelationsFeatureActive => _facade.IsFeatureEnabled(FriendsFeature) && IsSocialInteractionFeatureActive;

        public bool IsNotificationsFeatureActive => _facade.IsFeatureEnabled(FriendsNotificationsFeature);

        public bool IsSocialInteractionFeatureActive => _facade.IsFeatureEnabled(SocialInteractionFeature);

        public bool IsOnlyInternalFriendsFeatureActive => _facade.IsFeatureEnabled(OnlyInternalFriendsFeature);

        /// <summary>
        /// Bingo points depend on social interaction and a social account. The friends flag is not
        /// consulted.
        /// </summary>
        public bool IsBingoPointsFeatureActive => IsSocialInteractionFeatureActive && _authenticationInfo.IsSocialAccount;

        /// <summary>
        /// The old friends-center tutorial is offered only while the new friends center is off and
        /// the old tutorial step is not yet completed.
        /// </summary>
        public bool IsFriendCenterTutorialAvailable =>
            IsRelationsFeatureActive && !IsNewFriendsCenterFeatureEnabled &&
            !_tutorialStepsRepository.IsStepCompleted(TutorialStepId.FriendsCenterTutorialCompleted);

        /// <summary>
        /// Same tutorial condition as IsFriendsCenterButtonWithLabelNew, plus a level gate.
        /// Example: with min_level_to_show_new_label at 5, a level-4 player gets false even if a
        /// tutorial is pending.
        /// </summary>
        public bool IsUserNewToFriendCenter => (IsFriendCenterTutorialAvailable || IsNewFriendCenterTutorialAvailable ||
                                                IsNewFriendCenterExistingUserTutorialAvailable) &&
                                               _gameSession.UserInventory.LevelInfo.Level >=
                                               _dynamicConfig.Get<int>("friends_center:min_level_to_show_new_label");

        public bool IsFriendsCenterButtonWithLabelNew => IsFriendCenterTutorialAvailable || IsNewFriendCenterTutorialAvailable ||
                                                         IsNewFriendCenterExistingUserTutorialAvailable;

        /// <summary>
        /// Chat follows whichever friends-center tutorial the player finished, old or new, and
        /// stops being offered once the chat step is completed.
        /// </summary>
        public bool IsChatTutorialAvailable => IsRelationsFeatureActive &&
                                               (_tutorialStepsRepository.IsStepCompleted(TutorialStepId.FriendsCenterTutorialCompleted)
                                                || _tutorialStepsRepository.IsStepCompleted(TutorialStepId.NfcTutorialCompleted)) &&
                                               !_tutorialStepsRepository.IsStepCompleted(TutorialStepId.ChatFriendsTutorialCompleted);

        /// <summary>
        /// Search follows chat, and only in the old friends center.
        /// </summary>
        public bool IsSearchFriendsTutorialAvailable =>
            IsRelationsFeatureActive && !IsNewFriendsCenterFeatureEnabled && _tutorialStepsRepository.IsStepCompleted(TutorialStepId.ChatFriendsTutorialCompleted) &&
            !_tutorialStepsRepository.IsStepCompleted(TutorialStepId.SearchFriendsTutorialCompleted);

        /// <summary>
        /// Consent is suppressed while the sync-phase flag is on, so the two phases are never
        /// reported active together. IsAnyFriendsSyncPhaseEnabled is true if either one is.
        /// </summary>
        public bool IsConsentPhaseActive => !IsSyncFriendsPhaseEnabled && _facade.IsFeatureEnabled(SyncConsentFeature);

        public bool IsSyncFriendsPhaseEnabled => _facade.IsFeatureEnabled(SyncFriendsFeature);

        public bool IsFacebookFeaturesDisabled => _facade.IsFeatureEnabled(FacebookFeaturesDisabled);

        /// <summary>
        /// Disabled either by its flag or by a non-social account.
        /// </summary>
        public bool IsRallyFriendsDisabled => IsFacebookFeaturesDisabled || !_authenticationInfo.IsSocialAccount;

        /// <summary>
        /// Needs relations as well as its own flag, so it is false whenever the friends or
        /// social-interaction flag is off.
        /// </summary>
        public bool IsNewFriendsCenterFeatureEnabled => IsRelationsFeatureActive && _facade.IsFeatureEnabled(NewFriendsCenterFeature);

        public bool IsSendGiftsOnlyFeatureEnabled => _facade.IsFeatureEnabled(SendGiftsOnlyFeature);

        /// <summary>
        /// For players who have finished neither the old friends-center tutorial nor the new one.
        /// </summary>
        public bool IsNewFriendCenterTutorialAvailable => IsNewFriendsCenterFeatureEnabled &&
                                                          !_tutorialStepsRepository.IsStepCompleted(TutorialStepId.FriendsCenterTutorialCompleted) &&
                                                          !_tutorialStepsRepository.IsStepCompleted(TutorialStepId.NfcTutorialCompleted);

        /// <summary>
        /// For players who finished the old tutorial but not the existing-user step. Together with
        /// the property above, this separates new-center users into first-time and returning ones.
        /// </summary>
        public bool IsNewFriendCenterExistingUserTutorialAvailable => IsNewFriendsCenterFeatureEnabled &&
                                                                      _tutorialStepsRepository.IsStepCompleted(TutorialStepId.FriendsCenterTutorialCompleted) &&
                                                                      !_tutorialStepsRepository.IsStepCompleted(
                                                                          TutorialStepId.NfcExistingUserTutorialCompleted);

        public bool IsAnyFriendsSyncPhaseEnabled => IsConsentPhaseActive || IsSyncFriendsPhaseEnabled;

        public bool IsSyncFacebookFriendsFeatureActive => _facade.IsFeatureEnabled(SyncFacebookFriendsFeature);

        /// <summary>
        /// Defaults to zero when the config key cannot be read.
        /// </summary>
        public TimeSpan RoomCooldownOnFriendRequest =>
            _dynamicConfig.TryGet<int>("friends_center:room_cooldown_on_friend_request_ms", out var result)
                ? TimeSpan.FromMilliseconds(result)
                : TimeSpan.Zero;

        /// <summary>
        /// The map tutorial becomes available only after the new friends-center tutorial is
        /// completed.
        /// </summary>
        public bool IsNfcMapTutorialAvailable => IsNewFriendsCenterFeatureEnabled &&
                                                 _tutorialStepsRepository.IsStepCompleted(TutorialStepId.NfcTutorialCompleted) &&
                                                 !_tutorialStepsRepository.IsStepCompleted(TutorialStepId.NfcMapTutorialStep);


        public bool IsNfcPlayingFriendsEnabled => _facade.IsFeatureEnabled(NfcPlayingFriendsEnabled);
        /// <summary>
        /// Online friends also need the playing-friends flag on.
        /// </summary>
        public bool IsNfcOnlineFriendsEnabled => IsNfcPlayingFriendsEnabled && _facade.IsFeatureEnabled(NfcOnlineFriendsEnabled);


        /// <summary>
        /// Must list exactly the keys handled in OnFeatureFlagChanged, since any other key reaching
        /// that switch throws.
        /// </summary>
        public bool IsFeatureFlagObserved(string featureFlag) => featureFlag.In(ProfileFeature, FriendsFeature, FriendsNotificationsFeature, SocialInteractionFeature);

        public void OnFeatureFlagChanged(string featureFlag)
        {
            switch (featureFlag)
            {
                case FriendsNotificationsFeature:
                    NotificationsFeatureUpdated();
                    break;

                case FriendsFeature:
                    // A friends-flag change counts as major only when social interaction is on,
                    // because otherwise relations stay inactive whatever the friends flag is.
                    if (IsSocialInteractionFeatureActive)
                    {
                        MajorFeatureUpdated();
                    }
                    break;

                case SocialInteractionFeature:
                    // A social-interaction change is always major, since it switches relations and
                    // bingo points together.
                    MajorFeatureUpdated();
                    break;

                case ProfileFeature:
                    // Example: the profile flag is off at startup, so _shouldShowLoginSuggestion
                    // is true. When the flag turns on, the stored login-suggestion setting is
                    // reset to false once, and later toggles do nothing.
                    if (IsProfileFeatureActive && _shouldShowLoginSuggestion)
                    {
                        _shouldShowLoginSuggestion = false;
                        _settings.IsLoginSuggestionShown = false;
                    }
                    break;

                default:
                    // Reached only for a key that IsFeatureFlagObserved does not list.
                    throw new InvalidOperationException($"Cannot handle feature flag {featureFlag}");
            }
        }

        public void Dispose()
        {
            _facade.UnregisterObserver(this);
        }
    }
}
