/*
 * View for the Pirate minigame tier-completion step. Show and hide move the "modes" holder to its
 * big-win states, and SetAmount writes already formatted text into the big-win label. RewardOrigin
 * and the fly-rewards component provide anchor nodes for reward animations.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views
{
    internal class PirateMiniGameTierCompletionStateView : RoundSummaryPartialViewBase, IPirateMiniGameTierCompletionStateView
    {

        private readonly IControlComponentHolder _rootStates;

        public PirateMiniGameTierCompletionStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
            base(rootNode, contentManager)
        {
            _rootStates = rootNode.FindById<IControlComponentHolder>("modes");
            FlyRewardsComponent = new PirateRoundSummaryFlyRewardsComponent(rootNode);
        }

        public IPirateRoundSummaryFlyRewardsComponent FlyRewardsComponent { get; }

        /// <summary>
        /// Looked up on each access rather than cached like the state holder.
        /// </summary>
        public ContainerNode RewardOrigin => _rootNode.FindById<ContainerNode>("reward_origin");

        public void SetAmount(string amount)
        {
            _rootNode.FindById<Monosyne.Scene.V3.AbstractTextRendererNode>("value_big_win").SetText(amount);
        }
        public Task ShowAsync() => _rootStates.ToStateAsync("show_bigwin");

        public Task HideAsync() => _rootStates.ToStateAsync("hide_bigwin");
    }
}
