/*
 * Points reward view whose landing plays the root node's "land" state together with the "land"
 * state of the reward content it was given.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class DicePointsAnimRewardView : FlyAnimRewardView
    {
        /// <summary>
        /// Set only by SetRewardWithDescription, from the reward view's "states" node;
        /// GetLandAction uses it, so that call has to come first.
        /// </summary>
        private IControlComponentHolder _rewardViewStates;

        public DicePointsAnimRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {}

        public override AbstractIntervalAction GetLandAction()
        {
            // ParallelInterval runs both land animations side by side.
            return new ParallelInterval(
                    RootNodeStates.ChangeStateAndWait("land"), 
                    _rewardViewStates.ChangeStateAndWait("land")
                );
        }

        public override void SetRewardWithDescription(IContentView rewardView, string description)
        {
            // Captured from the passed reward view before the base call.
            _rewardViewStates = rewardView.Content.FindById<IControlComponentHolder>("states");
            
            base.SetRewardWithDescription(rewardView, description);
        }
    }
}
