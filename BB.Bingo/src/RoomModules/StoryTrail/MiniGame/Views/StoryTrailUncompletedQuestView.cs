/*
 * Popup for a quest that is not yet finished: it finds its popup state holder, amount text and
 * rewards block by node id at construction. It shows collected versus required items and plays the
 * "win_anim" state when shown.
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
    internal class StoryTrailUncompletedQuestView : UiControl, IStoryTrailUncompletedQuestView
    {
        private readonly IControlComponentHolder _animationStates;
        private readonly AbstractTextRendererNode _collectedItemsCount;

        public StoryTrailUncompletedQuestView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _animationStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _collectedItemsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_tf");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// The returned task finishes when the "win_anim" state transition finishes, so callers can
        /// await the whole animation.
        /// </summary>
        public Task ShowAsync() => _animationStates.ToStateAsync("win_anim");

        /// <summary>
        /// Formats the count as collected over required with no clamping, e.g. 3 and 5 give "3/5",
        /// and 7 and 5 give "7/5".
        /// </summary>
        public void SetCollectedItemsCount(int collectedItemsCount, int requiredItemsCount) =>
            _collectedItemsCount.SetText($"{collectedItemsCount}/{requiredItemsCount}");
    }
}
