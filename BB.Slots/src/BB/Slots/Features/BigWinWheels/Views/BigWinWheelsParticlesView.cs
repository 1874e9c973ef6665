/*
 * Wraps the coin particle effect of the wheel scene in a two-state control. Show plays the effect
 * and Hide returns it to its default state, and each does so by sending an event to the
 * coins_animation node found during initialization.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Slots;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Slots.Features.BigWinWheels.Views
{
    [SceneResource("external/features/slots/win_wheels", "wheel_particles.object")]
    public class BigWinWheelsParticlesView : SlotViewBase, IBigWinWheelsParticlesView
    {
        private ControlNode _coins_animation;
        /// <summary>
        /// A fixed value that callers can read to time the effect. Nothing in this class reads it.
        /// </summary>
        public int Duration { get; } = 1000;

        public BigWinWheelsParticlesView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager) { }

        public void Show()
        {
            Coins_animation_Show();
        }

        public void Hide()
        {
            // Hiding sends "default" rather than a hide event, which puts the animation back in
            // its resting state.
            Coins_animation_Default();
        }

        #region State Machine: coins_animation

        #region Default

        private void Coins_animation_Default()
        {
            _coins_animation.StateMachine.SendEvent("default");
        }

        private Task Coins_animation_Default_Async()
        {
            return SendEventAsync(_coins_animation, "default");
        }

        #endregion

        #region Show

        private void Coins_animation_Show()
        {
            _coins_animation.StateMachine.SendEvent("show");
        }

        private Task Coins_animation_Show_Async()
        {
            return SendEventAsync(_coins_animation, "show");
        }

        #endregion

        #endregion

        protected override void InitializeComponents()
        {
            _coins_animation = _rootNode.FindById<ControlNode>("coins_animation");

            base.InitializeComponents();
        }
    }
}
