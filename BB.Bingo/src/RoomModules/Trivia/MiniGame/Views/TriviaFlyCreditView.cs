/*
 * Drives the coin that flies from a question indicator toward the reward. Starting and stopping
 * send the fly and off events to the fly_credit node's state machine without waiting for them to
 * finish. The view fulfils both fly-reward interfaces with these same two calls.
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
    [SceneResource("external/features/bingo_modules/new_trivia_external/minigame", "fly_credit.object")]
    internal class TriviaFlyCreditView : UiControl, IFlyCreditsRewardView, ITriviaFlyRewardView
    {
        private ControlNode _fly_credit;
        private SpriteNode _coin_back_mov;
        private SpriteNode _coin_face_mov;
        private SpriteNode _coin_star_mov;

        public TriviaFlyCreditView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) { }

        public void StartFlyAnimation() => Fly_credit_Fly();
        public void StopFlyAnimation() => Fly_credit_Off();

        /// <summary>
        /// Sending off is what StopFlyAnimation uses to end the fly state.
        /// </summary>
        private void Fly_credit_Off()
        {
            _fly_credit.StateMachine.SendEvent("off");
        }

        private Task Fly_credit_Off_Async()
        {
            return SendEventAsync(_fly_credit, "off");
        }

        private void Fly_credit_Fly()
        {
            _fly_credit.StateMachine.SendEvent("fly");
        }

        private Task Fly_credit_Fly_Async()
        {
            return SendEventAsync(_fly_credit, "fly");
        }

        /// <summary>
        /// All three coin sprites are looked up inside the fly_credit node, so that node has to be
        /// found first.
        /// </summary>
        protected override void InitializeComponents()
        {
            _fly_credit = _rootNode.FindById<ControlNode>("fly_credit");
            _coin_back_mov = _fly_credit.FindById<SpriteNode>("coin_back_mov");
            _coin_face_mov = _fly_credit.FindById<SpriteNode>("coin_face_mov");
            _coin_star_mov = _fly_credit.FindById<SpriteNode>("coin_star_mov");
            base.InitializeComponents();
        }
    }
}
