/*
 * Shows the big credits reward and exposes the point where flying rewards land. The two public
 * animation methods send the increment and win events to the reward node's state machine and
 * return the task, so callers can await the animation.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    [SceneResource("external/features/bingo_modules/new_trivia_external/minigame", "reward_credits.object")]
    internal class TriviaBigRewardView : UiControl, ITriviaBigRewardView
    {
        private ControlNode _big_reward;
        private ControlNode _fly_in_ph;

        public TriviaBigRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) { }
        public Task ShowIncrementAnimationAsync() => Big_reward_Increment_Async();

        public Task ShowWonAnimationAsync() => Big_reward_Win_Async();

        /// <summary>
        /// Always succeeds, giving the fly-in placeholder found under the reward node.
        /// </summary>
        public bool TryGetFlyRewardPointNode(out AbstractNode node)
        {
            node = _fly_in_ph;
            return true;
        }

        /// <summary>
        /// The plain form sends the event and returns at once; the Async form returns the task from
        /// SendEventAsync for the same event.
        /// </summary>
        private void Big_reward_Blink()
        {
            _big_reward.StateMachine.SendEvent("blink");
        }

        private Task Big_reward_Blink_Async()
        {
            return SendEventAsync(_big_reward, "blink");
        }

        private void Big_reward_Win()
        {
            _big_reward.StateMachine.SendEvent("win");
        }

        private Task Big_reward_Win_Async()
        {
            return SendEventAsync(_big_reward, "win");
        }

        private void Big_reward_Increment()
        {
            _big_reward.StateMachine.SendEvent("increment");
        }

        private Task Big_reward_Increment_Async()
        {
            return SendEventAsync(_big_reward, "increment");
        }

        /// <summary>
        /// The fly-in placeholder is searched for inside the big_reward node, so that node must be
        /// found first.
        /// </summary>
        protected override void InitializeComponents()
        {
            _big_reward = _rootNode.FindById<ControlNode>("big_reward");
            _fly_in_ph = _big_reward.FindById<ControlNode>("fly_in_ph");
            base.InitializeComponents();
        }
    }
}
