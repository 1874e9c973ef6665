using System.Linq;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views;
using BB.Slots.Common.Networking.Dto.Machine;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Slots.Tests
{
    public class JackpotTests
    {
        private static ControlNode Node(ContainerNode parent, string id, params string[] states)
        {
            var node = new ControlNode(parent.Game) { Id = id };
            states.ToList().ForEach(s => node.StateMachine.AddState(new ExclusiveState(s)));
            parent.AddChild(node);
            return node;
        }

        /// <summary>
        /// A jackpot pod whose bet is not eligible, on a spin that is neither gifted nor a bonus
        /// spin, tells the player the bet is not eligible for the jackpot.
        /// </summary>
        [Fact]
        public void A_pod_not_eligible_on_a_plain_spin_shows_the_not_eligible_text()
        {
            var pod = new ControlNode(new TestGame());
            pod.StateMachine.AddState(new ExclusiveState("default"));
            Node(pod, "tf_win_cont", "default");
            var fineprint = Node(pod, "tf_txt", "default");
            var text = new TextRendererNode(pod.Game);
            fineprint.AddChild(text);

            new ProgressiveJackpotWidgetView(pod).SetEligibility(JackpotEligibility.NotEligible, isGiftedSpin: false, isBonusSpin: false);

            Assert.Equal("Not eligible for Jackpot", text.TextRenderer.Text);
        }
    }
}
