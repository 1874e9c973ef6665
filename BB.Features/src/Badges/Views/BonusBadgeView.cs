/*
 * Drives a bonus label's state machine. InitializeComponents resolves the "bonus_label" node once,
 * and setting Locked then sends it either the "show_dis" or the "default" event. The node field
 * stays null until InitializeComponents runs, and every helper dereferences it, so Locked must not
 * be set earlier.
 */
namespace BB.Features.Badges.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using PackageAttributes;

    /// <summary>
    /// Bonus label whose state machine switches between a normal and a locked look.
    /// </summary>
    [SceneResource("builtin/features/badges/bonus_round", "bonus_label.object")]
    public class BonusBadgeView : UiControl, IBonusBadgeView
    {
        /// <summary>
        /// The only node this view touches; every helper below sends its state events here.
        /// </summary>
        private ControlNode _bonus_label;
        
        public BonusBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) { }

        /// <summary>
        /// Write-only, so the view keeps no record of which look is current and cannot report it.
        /// </summary>
        public bool Locked
        {
            set
            {
                // Locked sends "show_dis"; unlocked returns the label to "default".
                if (value) Bonus_label_ShowDis();
                else Bonus_label_Default();
            }
        }

        #region Helpers

        private void Bonus_label_Default()
        {
            _bonus_label.StateMachine.SendEvent("default");
        }
        
        /// <summary>
        /// Sends the same "default" event through the base class's SendEventAsync and returns a
        /// task the caller can await.
        /// </summary>
        private System.Threading.Tasks.Task Bonus_label_Default_Async()
        {
            return SendEventAsync(_bonus_label, "default");
        }
                
        private void Bonus_label_ShowDis()
        {
            _bonus_label.StateMachine.SendEvent("show_dis");
        }
        
        /// <summary>
        /// Sends the "show_dis" event the same way as the "default" variant, returning an awaitable
        /// task.
        /// </summary>
        private System.Threading.Tasks.Task Bonus_label_ShowDis_Async()
        {
            return SendEventAsync(_bonus_label, "show_dis");
        }

        protected override void InitializeComponents()
        {
            // Node must be found before base initialization runs.
            _bonus_label = _rootNode.FindById<ControlNode>("bonus_label");
                
            base.InitializeComponents();
        }

        
        #endregion
    }
}
