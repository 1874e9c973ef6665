/*
 * Small ladder reward view. It finds the reward state holder and the value text node by id. Show
 * and Hide return actions that switch state and wait for it, while Fly switches state immediately
 * and returns nothing to wait on.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public class HammerSmallRewardView : UiControl, IHammerSmallRewardView
    {
        private const string TextId = "tf_value";
        private const string RewardStatesId = "ladder_reward";

        private const string ShowState = "show";
        private const string FlyState = "flying";
        private const string HideState = "hide";

        private readonly IControlComponentHolder _rewardStates;

        public HammerSmallRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardStates = _rootNode.FindById<IControlComponentHolder>(RewardStatesId);
            TextNode = rootNode.FindById<AbstractTextRendererNode>(TextId);
        }

        public AbstractTextRendererNode TextNode { get; }

        public void SetRewardText(string text) => TextNode.SetText(text);

        public AbstractAction Show() => _rewardStates.ChangeStateAndWait(ShowState);
        /// <summary>
        /// Callers cannot sequence on the end of this flight, since no action is returned.
        /// </summary>
        public void Fly() => _rewardStates.ToState(FlyState);
        public AbstractAction Hide() => _rewardStates.ChangeStateAndWait(HideState);
    }
}
