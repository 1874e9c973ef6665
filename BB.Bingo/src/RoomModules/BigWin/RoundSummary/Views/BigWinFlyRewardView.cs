/*
 * View for a single flying reward icon. It looks up the icon holder and its placeholder by id and
 * reads the length of the icon's "fly" action. BigWinWheelState uses that length to time the
 * curved move, switches the icon to "fly" as the move starts, and awaits "hide" afterwards.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    internal class BigWinFlyRewardView : UiControl, IBigWinFlyRewardView
    {
        private readonly IControlComponentHolder _rewardIcon;
        private readonly ContainerNode _rewardIconPlaceholder;

        public BigWinFlyRewardView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardIcon = rootNode.FindById<IControlComponentHolder>("reward_icon_fly_out");
            _rewardIconPlaceholder = rootNode.FindById<ContainerNode>("reward_icon_ph");

            // Read once here; the curved move uses this value as its duration, so it always
            // matches the icon's own animation.
            FlyDurationMs = _rewardIcon.FindActionDuration("fly");
        }

        public float FlyDurationMs { get; }

        public void SetIcon(IContentView rewardView)
        {
            // The icon content is scaled into the placeholder with its aspect ratio kept.
            _rewardIconPlaceholder.AddWithScaling(rewardView, StretchMode.KeepAspect);
        }

        public void Fly()
        {
            _rewardIcon.ToState("fly");
        }

        public Task HideAsync()
        {
            return _rewardIcon.ToStateAsync("hide");
        }
    }
}
