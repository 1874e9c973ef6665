/*
 * Exposes teams feature switches read from feature flags on every access, plus the unlock level.
 * The Unlocked event is declared with an empty handler and is not raised in this class.
 */
using System;
using BB.Features.Communication;
using BB.Features.FeatureFlags;

namespace BB.Features.Teams.Common
{
	public class TeamsSettings : ITeamsSettings
	{
		/// <summary>
		/// Fallback used only when the session supplies no unlock level.
		/// </summary>
		private const int TeamsUnlockLevel = 35;

		public event Action Unlocked = () => { };

		private readonly IFeatureFlagsFacade _featureFlagsFacade;
		private readonly GameSession _gameSession;

		public TeamsSettings(IFeatureFlagsFacade featureFlagsFacade, GameSession gameSession)
		{
			_featureFlagsFacade = featureFlagsFacade;
			_gameSession = gameSession;
		}

		/// <summary>
		/// Not cached: each read queries the flags facade again, so a flag change shows on the next
		/// access.
		/// </summary>
		public bool IsFeatureActive => _featureFlagsFacade.IsFeatureEnabled("clans_enabled");

		public bool IsChatFeatureActive => _featureFlagsFacade.IsFeatureEnabled("clans_chat_enabled");

		public bool IsInvitationDisclaimerEnabled => _featureFlagsFacade.IsFeatureEnabled("clans_invite_friends_disclaimer_enabled");

		public bool IsBonusHandlingEnabled => _featureFlagsFacade.IsFeatureEnabled("clans_bonus_handling_enabled");

		public bool IsNotificationsFeatureActive => _featureFlagsFacade.IsFeatureEnabled("clans_side_notifications_enabled");

		public bool IsGiftsFeatureActive => _featureFlagsFacade.IsFeatureEnabled("clans_gifts_enabled");

		/// <summary>
		/// A session value wins when present, e.g. 20 gives 20; null gives 35.
		/// </summary>
		public int UnlockLevel => _gameSession.TeamsUnlockLevel ?? TeamsUnlockLevel;
	}
}
