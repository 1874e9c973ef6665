/*
 * Controls the grand reward area of the maximized popup. A background state machine shows either
 * the finished or the not-finished look, each reachable by an animated transition or directly. A
 * separate state holder toggles a blink effect, and a wrapped rewards component shows the reward
 * itself.
 */
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Linq;
using Monosyne.Fsm;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingPreRoundGrandRewardComponent : IThanksgivingPreRoundGrandRewardComponent
    {
        private const string FinishStaticState     = "final";
        private const string FinishAnimatedState   = "to_final_transition";

        private const string NotFinishStaticState   = "not_final";
        private const string NotFinishAnimatedState = "to_not_final_transition";

        private readonly IControlComponentHolder _backgroundStates;
        private readonly IControlComponentHolder _blinkStates;

        public ThanksgivingPreRoundGrandRewardComponent(AbstractNode rootNode)
        {
            _backgroundStates = rootNode.FindById<IControlComponentHolder>("bg");
            _blinkStates = rootNode.FindById<IControlComponentHolder>("rewards_states");
            RewardsComponent  = rootNode.FindAndWrapWithRewardsComponent("grand_reward");
        }

        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Both the transition state and the static finish state count as Finish, so a transition
        /// still playing already reports its target; the controllers rely on this to avoid starting
        /// it again.
        /// </summary>
        public GrandRewardState GetState()
        {
            return _backgroundStates.StateMachine.GetActiveStates().Any(s => s.Id.In(FinishAnimatedState, FinishStaticState)) ?
                GrandRewardState.Finish :
                GrandRewardState.NotFinish;
        }

        /// <summary>
        /// The animated flag picks the transition state; otherwise the static end state is set
        /// directly.
        /// </summary>
        public void SetState(GrandRewardState state, bool animated)
        {
            if (state == GrandRewardState.Finish)
            {
                _backgroundStates.ToState(animated ? FinishAnimatedState : FinishStaticState);
            }
            else
            {
                _backgroundStates.ToState(animated ? NotFinishAnimatedState : NotFinishStaticState);
            }
        }
        /// <summary>
        /// Switches only the blink holder and leaves the background state unchanged.
        /// </summary>
        public void SetBlinkState(bool enabled)
        {
            _blinkStates.ToState(enabled ? "show_blink" : "hide_blink");
        }
    }
}
