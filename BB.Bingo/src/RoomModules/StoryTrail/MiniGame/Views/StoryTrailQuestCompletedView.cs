/*
 * Wraps the quest-completed popup: it sets the collected/required text, exposes a rewards
 * component built from "rewards_states", and plays the "win_anim" state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailQuestCompletedView : UiControl, IStoryTrailQuestCompletedView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _collectedItemsCount;

        public StoryTrailQuestCompletedView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _collectedItemsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_tf");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetQuestItemsCount(int collectedItemsCount, int requiredItemsCount)
        {
            // Example: 10 collected of 10 required shows "10/10".
            _collectedItemsCount.SetText($"{collectedItemsCount}/{requiredItemsCount}");
        }

        public Task ShowAsync()
        {
            // The returned task tracks the "win_anim" state change, so callers can await the end
            // of the popup animation.
            return _popupStates.ToStateAsync("win_anim");
        }
    }
}
