/*
 * Switches a milestone marker between states of a single state holder: an awaitable transition for
 * a milestone being collected now, and an instant one for a milestone that was already collected.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    /// <summary>
    /// Milestone marker: "collect" plays the collect animation, "collected" sets the final state
    /// directly.
    /// </summary>
    internal class StoryTrailMilestoneView : UiControl, IStoryTrailMilestoneView
    {
        private readonly IControlComponentHolder _collectedStates;

        public StoryTrailMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            // Both methods below drive only this holder, so "collect" and "collected" must be
            // states of the "milestone_status" node.
            _collectedStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_status");
        }

        public void SetCollectedState()
        {
            _collectedStates.ToState("collected");
        }

        /// <summary>
        /// Returns the transition's task so callers can await the collect state before they go on.
        /// </summary>
        public Task SetCollectStateAsync()
        {
            return _collectedStates.ToStateAsync("collect");
        }
    }
}
