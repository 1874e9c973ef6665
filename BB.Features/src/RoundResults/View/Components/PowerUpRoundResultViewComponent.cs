/*
 * Power-up tile on the round summary, loaded from a scene resource. It finds its text and control
 * nodes by id and exposes them as the reward text, position and placeholder. Visual states change
 * by sending events to the control's state machine, and ShowBlink plays the win state.
 */
namespace BB.Features.RoundResults.View.Components
{
    using System.Threading.Tasks;
    using BB.Assets;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3;
    using PackageAttributes;

    [SceneResource("builtin/bingo/round_summary", "power_up_component.object")]
    public class PowerUpRoundResultViewComponent : UiControl, IPowerUpRoundResultViewComponent
    {
        #region Nodes

        private BitmapTextNode _power_up_text;

        private ControlNode _power_up;

        #endregion

        #region Standard Methods

        public PowerUpRoundResultViewComponent(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) { }

        #endregion

        public BitmapTextNode RewardTextNode => _power_up_text;

        /// <summary>
        /// Uses the world position, so callers can aim at the tile in scene space whatever its
        /// parents are.
        /// </summary>
        public Vector2D RewardPosition => _power_up.TransformModel.WorldTransform.Position;

        public ContainerNode RewardPlaceholder => _power_up;

        /// <summary>
        /// The flag is ignored; the same win state plays either way.
        /// </summary>
        public void ShowBlink(bool isDauble) => Power_up_Win();

        #region State Machine

        private void Power_up_Dimmed() => _power_up.StateMachine.SendEvent("dimmed");

        private Task Power_up_Dimmed_Async() => SendEventAsync(_power_up, "dimmed");

        private void Power_up_Default() => _power_up.StateMachine.SendEvent("default");

        private Task Power_up_Default_Async() => SendEventAsync(_power_up, "default");

        private void Power_up_Win() => _power_up.StateMachine.SendEvent("win");

        private Task Power_up_Win_Async() => SendEventAsync(_power_up, "win");

        #endregion

        protected override void InitializeComponents()
        {
            _power_up_text = _rootNode.FindById<BitmapTextNode>("power_up_text");
            // These ids must match node ids in power_up_component.object; the lookups run before
            // base initialization.
            _power_up      = _rootNode.FindById<ControlNode>("power_up");

            base.InitializeComponents();
        }
    }
}
