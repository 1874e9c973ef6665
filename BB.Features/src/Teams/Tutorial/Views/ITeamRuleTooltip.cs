/*
 * A rule tooltip shown at a position within a node through an awaitable call.
 */
using BB.Assets;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Teams.Tutorial.Views
{
    public interface ITeamRuleTooltip : ITooltip, IContentView
    {
        Task ShowAndWaitAsync(ContainerNode node, Vector2D position);
    }
}
