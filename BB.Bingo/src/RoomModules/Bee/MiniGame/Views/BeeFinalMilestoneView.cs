/*
 * Shows the final milestone. Its progress and maximum read and write the "progress_milestone" bar
 * directly. It also exposes a rewards component for the grand prize, an awaitable grand-win reveal
 * and a boost label toggle.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeFinalMilestoneView : UiControl, IBeeFinalMilestoneView
    {
        private readonly IControlComponentHolder _winStates;
        private readonly IControlComponentHolder _promoStates;
        private readonly ProgressBarNode _progressNode;

        public BeeFinalMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _winStates = rootNode.FindById<IControlComponentHolder>("grand_milestone");
            _promoStates = rootNode.FindById<IControlComponentHolder>("grand_milestone_promo");

            _progressNode = rootNode.FindById<ProgressBarNode>("progress_milestone");
            // The rewards container is wrapped once here and then exposed through
            // RewardsComponent, so callers fill rewards through that wrapper.
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("reward_component_container");
        }

        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Stores nothing of its own: both accessors read or write the bar's numeric value
        /// directly.
        /// </summary>
        public float Progress
        {
            get => _progressNode.Numeric.Value;
            set => _progressNode.Numeric.Value = value;
        }

        public float MaxProgress
        {
            get => _progressNode.Numeric.Max;
            set => _progressNode.Numeric.Max = value;
        }

        /// <summary>
        /// The returned task lets the caller wait for the "show" state of the grand milestone.
        /// </summary>
        public Task ShowGrandWinAsync() => _winStates.ToStateAsync("show");

        public void SetFastModeState() => _promoStates.ToState("on");
    }
}
