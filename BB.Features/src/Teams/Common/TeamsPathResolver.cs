/*
 * Maps team assets to object paths inside dynamic bundles. The base class holds the bundle IDs and
 * reports all of them for the Teams checkpoint. The derived resolver joins a bundle ID with an
 * object file name, e.g. the sounds path is "dynamic/features/teams/bg_music/bg_sounds.object".
 */
using BB.Features.Resources.Dynamic;
using JetBrains.Annotations;

namespace BB.Features.Teams.Common
{
	[UsedImplicitly]
	internal class TeamsPathResolver : TeamsPathResolverBase, ITeamsPathResolver
	{
		public string ResolveTeamSoundsPath() => $"{SoundsBundleId}/bg_sounds.object";

		public string ResolveTeamIsFullErrorPopupPath() => $"{TeamBundleId}/full_team_popup.object";

		public string ResolveJoinToPrivateTeamApprovedPopupPath() => $"{CreateTeamBundleId}/request_approved_popup.object";

		public string ResolveAdminTeamIsFullTooltipPath() => $"{TeamBundleId}/admin_full_team_tooltip.object";
	}

	/// <summary>
	/// Shared bundle IDs; derived resolvers build paths from these constants, so a bundle renamed
	/// here changes every path built on it.
	/// </summary>
	internal abstract class TeamsPathResolverBase : ICheckpointAssetsPathProvider
	{
		protected const string SoundsBundleId          = "dynamic/features/teams/bg_music";
		protected const string TeamBundleId            = "dynamic/features/teams/team";
		protected const string TeamRulesBundleId       = "dynamic/features/teams/team_rules";
		protected const string CreateTeamBundleId      = "dynamic/features/teams/create_team";
		protected const string LogosBundleId           = "dynamic/features/teams/logos";
		protected const string BadgeBundleId           = "dynamic/features/teams/team_icon";
		protected const string PopupsBundleId          = "dynamic/features/teams/popups";
		protected const string CreateTeamPopupBundleId = "dynamic/features/teams/create_team_popup";
		protected const string NotificationsBundleId   = "dynamic/features/teams/slideout_notification";
		protected const string HomeScreenBundleId      = "dynamic/features/teams/home_screen";

		/// <summary>
		/// All bundles listed below are tied to the Teams checkpoint.
		/// </summary>
		public PackageAttributes.Checkpoints Checkpoint => PackageAttributes.Checkpoints.Teams;

		/// <summary>
		/// A new list is built on each call and names all ten bundle constants above; a bundle
		/// added as a constant must also be added here to be included.
		/// </summary>
		public System.Collections.Generic.IEnumerable<string> GetBundleIds() => new System.Collections.Generic.List<string>
		{
			TeamBundleId,
			TeamRulesBundleId,
			CreateTeamBundleId,
			LogosBundleId,
			BadgeBundleId,
			PopupsBundleId,
			CreateTeamPopupBundleId,
			NotificationsBundleId,
			SoundsBundleId,
			HomeScreenBundleId
		};
	}
}
