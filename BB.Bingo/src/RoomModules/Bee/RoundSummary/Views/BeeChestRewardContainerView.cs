/*
 * Wraps one reward row of the bee summary. A reward view can be placed into its placeholder, and
 * GetHideAction returns an action that moves the row's state holder to "hide" and waits for that
 * transition. Both nodes are looked up by id once, in the constructor.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
    internal class BeeChestRewardContainerView : UiControl, IBeeChestRewardContainerView
    {
        private readonly ContainerNode _rewardPlaceholder;
        private readonly IControlComponentHolder _rewardContainerStates;

        public BeeChestRewardContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardPlaceholder = _rootNode.FindById<ContainerNode>("ph");
            _rewardContainerStates = _rootNode.FindById<IControlComponentHolder>("summary_row");
        }

        public AbstractAction GetHideAction()
        {
            return _rewardContainerStates.ChangeStateAndWait("hide");
        }

        public void SetRewardContainerView(IContentView rewardView)
        {
            // The reward view is scaled into the placeholder, which widens horizontally to fit it.
            _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(rewardView);
        }
    }
}
