/*
 * Wraps the coins part of the round summary scene as a UI control. It looks up the coins text and
 * the coins control node. It exposes them as the reward text, the placeholder and the world
 * position, and plays feedback by sending named events to the coins node's state machine. Each
 * state has a synchronous sender and an awaitable one built on SendEventAsync.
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
using static BB.MonosyneExt.Utils.StateUtils;
using static BB.MonosyneExt.NodeExtensions;

namespace BB.Features.RoundResults.View.Components {
    [SceneResource("builtin/bingo/round_summary", "coins_component.object")]
    public class CoinsRoundResultViewComponent : UiControl, ICoinsRoundResultViewComponent {
        private BitmapTextNode _coins_text;
        private ControlNode _coins;
        
        public CoinsRoundResultViewComponent(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager) {
        }

        public BitmapTextNode RewardTextNode => _coins_text;
        /// <summary>
        /// World-space position, so callers can aim effects at the coins node wherever it sits in
        /// the hierarchy.
        /// </summary>
        public Vector2D RewardPosition => _coins.TransformModel.WorldTransform.Position;

        public ContainerNode RewardPlaceholder => _coins;

        /// <summary>
        /// Picks the "win_2x" state when the reward is doubled, otherwise "win".
        /// </summary>
        public void ShowBlink(bool isDauble) {
            if (isDauble) {
                Coins_Win2x_Async();
            } else {
                Coins_Win();
            }
        }

        private void Coins_Dimmed() {
            _coins.StateMachine.SendEvent("dimmed");
        }

        private Task Coins_Dimmed_Async() {
            return SendEventAsync(_coins, "dimmed");
        }

        private void Coins_Default() {
            _coins.StateMachine.SendEvent("default");
        }

        private Task Coins_Default_Async() {
            return SendEventAsync(_coins, "default");
        }

        private void Coins_Win() {
            _coins.StateMachine.SendEvent("win");
        }

        private Task Coins_Win_Async() {
            return SendEventAsync(_coins, "win");
        }

        private void Coins_Win2x() {
            _coins.StateMachine.SendEvent("win_2x");
        }

        private Task Coins_Win2x_Async() {
            return SendEventAsync(_coins, "win_2x");
        }

        /// <summary>
        /// Node fields stay null until this runs, so every reward property and state sender depends
        /// on it having completed.
        /// </summary>
        protected override void InitializeComponents() {
            _coins_text = _rootNode.FindById<BitmapTextNode>("coins_text");
            _coins = _rootNode.FindById<ControlNode>("coins");

            base.InitializeComponents();
        }
    }
}
