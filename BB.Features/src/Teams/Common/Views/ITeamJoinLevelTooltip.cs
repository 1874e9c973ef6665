/*
 * Tooltip whose content is set from a single integer level.
 */
using BB.UI.Controls;

namespace BB.Features.Teams.Common.Views
{
	public interface ITeamJoinLevelTooltip : ITooltip
	{
		void SetLevel(int level);
	}
}
