/*
 * Tooltip shown at a given position inside a container node.
 */
using BB.UI.Controls;

namespace BB.Features.Teams.Common.Views
{
	public interface IAdminTeamIsFullTooltip : ITooltip
	{
		void Show(Monosyne.Scene.V3.ContainerNode node, Monosyne.Vector2D position);
	}
}
