/*
 * Milestone marker for the progress bar. Its position is written straight onto the content
 * transform, and reward views go into numbered placeholders. The "modes" state holder either
 * switches to completed at once or plays the win state as an awaitable task.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerMiniGameMilestoneView : UiControl, IWomenSoccerMiniGameMilestoneView
    {
        private readonly IControlComponentHolder _milestoneStates;
        private readonly ContainerNode[] _rewardsPlaceholders;

        public WomenSoccerMiniGameMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _milestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            // Collects the placeholders named by the pattern "reward_ph_{0}", starting at index 0,
            // into an array indexed by reward slot.
            _rewardsPlaceholders = rootNode.FindByIndexFormat<ContainerNode>("reward_ph_{0}", 0).ToArray();
        }

        public void SetPosition(Monosyne.Vector2D position)
        {
            // The position is set on the content's transform, so it is in the coordinate space of
            // whatever node holds this view.
            Content.TransformModel.Position = position;
        }

        public void SetReward(IContentView view, int rewardIndex)
        {
            // rewardIndex must be below the number of placeholders found; an index out of range
            // throws IndexOutOfRangeException from the array access.
            _rewardsPlaceholders[rewardIndex].AddWithScaling(view);
        }

        public void SetCompleted()
        {
            _milestoneStates.ToState("completed");
        }

        public Task SetWinStateAsync()
        {
            return _milestoneStates.ToStateAsync("win");
        }

    }
}
