/*
 * Wraps the cat's scene node and turns its state machine into actions. Three child nodes are
 * looked up by id at construction, and each Get method returns an action that switches the
 * reaction node to a named state. Some of these actions also wait for the state to finish or for
 * an event the node raises. Callers register the actions and run them later, so nothing changes on
 * screen until an action executes.
 */
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Views
{
    internal class CatView : ContentView, ICatView
    {
        private readonly ControlNode            _reactionStates;
        private readonly ControlNode            _welcomeBackTooltipStates;
        private readonly AbstractTextRendererNode _playerNamePlaceholder;
        
        public CatView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _reactionStates = rootNode.FindByIdAndVerify<ControlNode>("react_states");
            _welcomeBackTooltipStates = rootNode.FindByIdAndVerify<ControlNode>("welcome_back");
            _playerNamePlaceholder = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_player_name");
        }

        public AbstractAction GetLetsGetStartedAnimation(string userName)
        {
            // The name is written when the action runs, not when it is built, so the label is set
            // just before the greeting state shows.
            return new Sequence(
                new FuncAction(
                    () => _playerNamePlaceholder.SetText(userName)), 
                _reactionStates.GetActionToChangeStateAndWait("welcome_new_round"));
        }

        public AbstractAction GetEncouragementAnimation()
        {
            return _reactionStates.GetActionToChangeStateAndWait("encouragement");
        }
        
        public AbstractAction GetHeartLostAnimation()
        {
            return _reactionStates.GetActionToChangeStateAndWait("heart_lost");
        }

        public (AbstractAction start, AbstractAction waitSet) GetProgressLostAnimationStartAndWaitSet()
        {
            var (startAction, waitAction) = _reactionStates.GetChangeStateAndWaitActions("progress_lost");
            // The start part is extended to also wait for the start_progress_bar_update event on
            // the same node, and the wait part is returned unchanged.
            return (startAction.AppendEventAwaitingToAction(_reactionStates, "start_progress_bar_update"), waitAction);
        }
        
        public (AbstractAction start, AbstractAction waitSet) GetFishTankUpdatedAnimationStartAndWaitSet()
        {
            return _reactionStates.GetChangeStateAndWaitActions("fishtank_updated");
        }

        public (AbstractAction start, AbstractAction waitSet) GetFinalWheelAnimationStartAndWaitSet()
        {
            return _reactionStates.GetChangeStateAndWaitActions("final_wheel_got");
        }

        public AbstractAction GetWedgesWonAnimation()
        {
            // Switches state immediately and does not wait for the state to finish.
            return new FuncAction(
                () => _reactionStates.ToState("blackwhite_wedge_won"));
        }

        public (AbstractAction start, AbstractAction waitSet) GetProgressUpdateAnimationStartAndWaitSet()
        {
            var (startAction, waitAction) = _reactionStates.GetChangeStateAndWaitActions("progress_update");
            return (startAction.AppendEventAwaitingToAction(_reactionStates, "start_water_flow"), waitAction);
        }

        public AbstractAction GetWheelSpinAnimation()
        {
            // Switches to the lever state, then waits for start_water_flow, the same event the
            // progress update start part waits for.
            return new FuncAction(
                () => _reactionStates.ToState("wheel_spin"))
                .AppendEventAwaitingToAction(_reactionStates, "start_water_flow");
        }
        
        public void ShowWelcomeBackTooltip()
        {
            _welcomeBackTooltipStates.ToState("welcome");
        }
    }
}
