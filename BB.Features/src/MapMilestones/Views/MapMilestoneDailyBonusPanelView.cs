/*
 * Drives the daily bonus logo of a map milestone panel through named scene states. Show, hide and
 * collect each start one state transition on the daily_bonus_logo node and return its task, so
 * callers can await the animation. GetRelativeCollectPosition gives the panel root's position
 * relative to a given node, for use by collect effects.
 */
using BB.Assets;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Views
{
    public class MapMilestoneDailyBonusPanelView : UiControl,
        IMapMilestoneDailyBonusPanelView, ICollectibleView, IContentView, IDisposableOwner
    {
        private readonly ControlNode _dailyBonusLogo;

        public MapMilestoneDailyBonusPanelView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _dailyBonusLogo = rootNode.FindByIdAndVerify<ControlNode>("daily_bonus_logo");
        }

        public Task CollectAnimationAsync()
        {
            return _dailyBonusLogo.ToStateAsync("collect");
        }

        /// <summary>
        /// Uses the panel root rather than the logo node as the reference point.
        /// </summary>
        public Vector2D GetRelativeCollectPosition(AbstractNode node)
        {
            return _rootNode.CalculateRelativePosition(node);
        }

        public Task ShowAsync()
        {
            return _dailyBonusLogo.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _dailyBonusLogo.ToStateAsync("hide");
        }
    }
}
