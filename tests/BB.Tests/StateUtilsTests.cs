/*
 * Tests for the state helpers on a ControlNode. They check waiting for a state that is already
 * active, an async change driven by one frame pulse, the duration of a state without an enter
 * action, and waiting for a child state whose parent is active. Each test builds its own node and
 * states on a fresh TestGame.
 */
using System.Threading;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Tests
{
    public class StateUtilsTests
    {
        private class TestGame : Game
        {
            public TestGame() : base(null)
            {
            }
        }

        [Fact]
        public void Waiting_for_an_active_state_ends_at_once_but_waiting_for_it_to_become_again_waits_for_its_next_entry()
        {
            var node = new ControlNode(new TestGame());
            // The 1000-long enter action means entering "shown" takes time. The plain wait still
            // completes at once because the state is active, but BecameIfIs must wait for a later
            // entry.
            node.StateMachine.AddState(new ExclusiveState("shown") { EnterAction = new EmptyIntervalAction(1000) });
            node.ToState("shown");

            Assert.True(node.WaitForStateAsync("shown").IsCompleted);
            Assert.False(node.WaitForStateAsync("shown", WaitForStateCondition.BecameIfIs).IsCompleted);
        }

        [Fact]
        public void Changing_with_a_token_to_a_state_without_an_enter_action_enters_it()
        {
            var node = new ControlNode(new TestGame());
            node.StateMachine.AddState(new ExclusiveState("shown"));

            var changing = node.ToStateAsync("shown", CancellationToken.None);
            ((FramePulse) node.FramePulse).Pulsate(16);

            Assert.True(changing.IsCompleted && node.InState("shown"));
        }

        [Fact]
        public void A_state_without_an_enter_action_lasts_no_time()
        {
            var node = new ControlNode(new TestGame());
            node.StateMachine.AddState(new ExclusiveState("shown"));

            // With no enter action there is nothing to time, so the duration is 0.
            Assert.Equal(0, node.FindStateDuration("shown"));
        }

        [Fact]
        public void Waiting_for_a_state_not_yet_entered_waits_although_its_parent_is_active()
        {
            var node = new ControlNode(new TestGame());
            var anim = new ExclusiveState("anim");
            node.StateMachine.AddState(anim);
            anim.AddState(new ExclusiveState("in") { EnterAction = new EmptyIntervalAction(1000) });
            anim.AddState(new ExclusiveState("static") { EnterAction = new EmptyIntervalAction(1000) });
            node.ToState("anim");
            // Only "anim" and its child "in" are entered. Its sibling "static" must not count as
            // reached just because the parent is active.
            node.ToState("in");

            Assert.False(node.WaitForStateAsync("static").IsCompleted);
        }
    }
}
