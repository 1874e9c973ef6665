/*
 * Checks that the meta challenge dashboard's round update animation shows the old and the new
 * round side by side while it runs, and settles on the new round afterwards. The dashboard scene
 * is loaded from content, and the test ends the animation state's enter action by hand instead of
 * ticking the game.
 */
using System.Threading.Tasks;
using BB.Features.MetaChallenge.Common.Views.Components;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Xunit;

namespace BB.Features.Tests
{
    public class MetaChallengeTests
    {
        [Fact]
        public async Task Dashboards_round_update_animation_goes_from_the_round_shown_to_the_new_round()
        {
            var game = new AgeGateTests.TestGame();
            var scene = new Monosyne.Content.ContentManager(game, null).Load<ContainerNode>("dashboard");
            var dashboard = new MetaChallengeDashboardComponent(scene);
            string Text(string id) => scene.FindById<AbstractTextRendererNode>(id).TextRenderer.Text;
            dashboard.UpdateRound(1, 3);

            var animation = dashboard.PlayRoundUpdateAnimationAsync(2, 3);

            // While the animation plays, the round shown is the old one and the one coming in is the new one.
            Assert.Equal(("1", "2"), (Text("tf_round_current"), Text("tf_round_next")));
            // The game is never ticked here, so ending the enter action of the anim state on
            // tf_round_cont is what finishes the animation and lets the awaited task complete.
            scene.FindById<IControlComponentHolder>("tf_round_cont").StateMachine.FindStateById<AbstractState>("anim").EnterAction.End();
            await animation;
            Assert.Equal(("2", "2"), (Text("tf_round_current"), Text("tf_round_next")));
        }
    }
}
