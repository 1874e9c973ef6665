/*
 * Supplies the fixed asset paths for the find-team popup, its row template, the join-level and
 * team-full tooltips, the switch-team popup and the load-more row.
 */
using System.Diagnostics.CodeAnalysis;
using BB.Features.Teams.Common;
using JetBrains.Annotations;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace BB.Features.Teams.Find
{
	[SuppressMessage("ReSharper", "PossibleUnintendedReferenceComparison")]
	internal class FindTeamPathResolver : TeamsPathResolverBase, IFindTeamPathResolver
	{
		[NotNull]
		public string ResolvePopupPath()
		{
			return "dynamic/features/teams/team/find_team_popup.object";
		}

		[NotNull]
		public string ResolveTemplatePath()
		{
			return "dynamic/features/teams/team/find_team_template.object";
		}

		[NotNull]
		public string ResolveJoinLevelTooltipPath()
		{
			return "dynamic/features/teams/team/join_lvl_tooltip.object";
		}

		[NotNull]
		public string ResolveTeamIsFullTooltipPath()
		{
			return "dynamic/features/teams/team/full_team_tooltip.object";
		}

		[NotNull]
		public string ResolveSwitchTeamPopupPath()
		{
			return "dynamic/features/teams/team/switch_team_popup.object";
		}

		/// <summary>
		/// Returns a constant string like the others but carries no NotNull annotation.
		/// </summary>
		public string ResolveLoadMoreTemplate()
		{
			return "dynamic/features/teams/team/find_team_load_more.object";
		}
	}
}
