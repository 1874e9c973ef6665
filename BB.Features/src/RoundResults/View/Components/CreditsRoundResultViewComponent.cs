/*
 * Wraps the credits part of the round summary scene as a UI control. It exposes the credits text,
 * the credits node and that node's world position for reward display. It plays feedback by sending
 * named states to the credits node's state machine, through paired synchronous and awaitable
 * senders. It also looks up three coin nodes nested inside the credits node.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;
using static BB.MonosyneExt.NodeExtensions;

namespace BB.Features.RoundResults.View.Components {
    [SceneResource("builtin/bingo/round_summary", "credits_component.object")]
    public class CreditsRoundResultViewComponent : UiControl, ICreditsRoundResultViewComponent {
        private BitmapTextNode _credits_text;
        private ControlNode _credits;
        private ColorCorrectionNode _coin_back_mov;
        private SpriteNode _coin_face_mov;
        private SpriteNode _coin_star_mov;
        
        public CreditsRoundResultViewComponent(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager) {
        }

        public BitmapTextNode RewardTextNode => _credits_text;
        /// <summary>
        /// World-space position of the credits node, so targets stay correct under any parent
        /// transforms.
        /// </summary>
        public Vector2D RewardPosition => _credits.TransformModel.WorldTransform.Position;

        public ContainerNode RewardPlaceholder => _credits;

        /// <summary>
        /// Both branches send synchronously: "win_2x" for a doubled reward, "win" otherwise.
        /// </summary>
        public void ShowBlink(bool isDauble) {
            if (isDauble) {
                Credits_Win2x();
            } else {
                Credits_Win();
            }
        }

        private void Credits_Dimmed() {
            _credits.StateMachine.SendEvent("dimmed");
        }

        /// <summary>
        /// Awaitable variants return SendEventAsync's task.
        /// </summary>
        private Task Credits_Dimmed_Async() {
            return SendEventAsync(_credits, "dimmed");
        }

        private void Credits_Default() {
            _credits.StateMachine.SendEvent("default");
        }

        private Task Credits_Default_Async() {
            return SendEventAsync(_credits, "default");
        }

        private void Credits_Win() {
            _credits.StateMachine.SendEvent("win");
        }

        private Task Credits_Win_Async() {
            return SendEventAsync(_credits, "win");
        }

        private void Credits_Win2x() {
            _credits.StateMachine.SendEvent("win_2x");
        }

        private Task Credits_Win2x_Async() {
            return SendEventAsync(_credits, "win_2x");
        }

        /// <summary>
        /// The coin nodes are searched within _credits rather than the root, so _credits must be
        /// resolved first, as done here, before base initialization runs.
        /// </summary>
        protected override void InitializeComponents() {
            _credits_text = _rootNode.FindById<BitmapTextNode>("credits_text");
            _credits = _rootNode.FindById<ControlNode>("credits");
            _coin_back_mov = _credits.FindById<ColorCorrectionNode>("coin_back_mov");
            _coin_face_mov = _credits.FindById<SpriteNode>("coin_face_mov");
            _coin_star_mov = _credits.FindById<SpriteNode>("coin_star_mov");

            base.InitializeComponents();
        }
    }
}
