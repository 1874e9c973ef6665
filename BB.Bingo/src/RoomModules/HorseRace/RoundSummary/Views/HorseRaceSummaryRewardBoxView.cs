/*
 * Represents one reward box in the horse-race summary. SetReward places the reward's content view
 * in "reward_ph" and writes its text to "value". The fly-out and hide animations are returned as
 * interval actions tied to the "fly" and "disappear" states of the "modes" control. Callers can
 * therefore put them into their own action sequences, unlike the task-based views in the other
 * files.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary.Views
{
    internal class HorseRaceSummaryRewardBoxView: UiControl, IHorseRaceSummaryRewardBoxView
    {
        private readonly IControlComponentHolder _rootStates;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractTextRendererNode _rewardTextNode;

        public HorseRaceSummaryRewardBoxView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rootStates = _rootNode.FindById<IControlComponentHolder>("modes");
            _rewardPlaceholder = _rootNode.FindById<ContainerNode>("reward_ph");
            _rewardTextNode = _rootNode.FindById<AbstractTextRendererNode>("value");
        }

        public void SetReward(IContentView view, string text)
        {
            // The reward view is scaled into the placeholder, and the container grows horizontally
            // to fit it.
            _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
            _rewardTextNode.SetText(text);
        }
        
        public AbstractIntervalAction GetFlyOutAction()
        {
            // This returns an action for the caller to run, not a Task.
            return _rootStates.ChangeStateAndWait("fly");
        }
        
        public AbstractIntervalAction GetHideAction()
        {
            return _rootStates.ChangeStateAndWait("disappear");
        }
    }
}
