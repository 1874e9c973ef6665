/*
 * Box showing one reward in the round summary. SetReward puts the reward's content view into the
 * "reward_ph" placeholder, scaling it and widening the container horizontally, and sets the value
 * text. The fly and disappear states are returned as interval actions rather than run, so the
 * caller chooses when to start them, alone, in sequence or in parallel.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views
{
    public class PirateRewardBoxView : UiControl, IPirateRewardBoxView
    {
        private readonly IControlComponentHolder _rootStates;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly Monosyne.Scene.V3.AbstractTextRendererNode _rewardTextNode;

        public PirateRewardBoxView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rootStates = _rootNode.FindById<IControlComponentHolder>("modes");
            _rewardPlaceholder = _rootNode.FindById<ContainerNode>("reward_ph");
            _rewardTextNode = _rootNode.FindById<Monosyne.Scene.V3.AbstractTextRendererNode>("value");
        }


        public void SetReward(IContentView view, string text)
        {
            _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
            _rewardTextNode.SetText(text);
        }

        public AbstractIntervalAction GetFlyOutAction() => _rootStates.ChangeStateAndWait("fly");

        public AbstractIntervalAction GetHideAction() => _rootStates.ChangeStateAndWait("disappear");
    }
}
