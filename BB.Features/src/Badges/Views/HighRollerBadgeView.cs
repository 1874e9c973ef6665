/*
 * Switches a high roller label between its default and locked looks through its state machine.
 * InitializeComponents finds the "high_roller_label" node, and setting Locked then sends
 * "show_dis" or "default" to it. Locked must not be set before that lookup, because every helper
 * dereferences the node.
 */
namespace BB.Features.Badges.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using PackageAttributes;

    [SceneResource("builtin/features/badges/high_roller", "high_roller_label.object")]
    public class HighRollerBadgeView : UiControl, IHighRollerBadgeView
    {
        private ControlNode _high_roller_label;
        
        public HighRollerBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) { }

        /// <summary>
        /// Write-only: true sends "show_dis", false sends "default", and the current state is not
        /// stored.
        /// </summary>
        public bool Locked
        {
            set
            {
                if (value) High_roller_label_ShowDis();
                else High_roller_label_Default();
            }
        }

        #region Helpers

        private void High_roller_label_Default()
        {
            _high_roller_label.StateMachine.SendEvent("default");
        }
        
        /// <summary>
        /// Same event as the synchronous helper, sent via SendEventAsync so a caller can await it.
        /// </summary>
        private System.Threading.Tasks.Task High_roller_label_Default_Async()
        {
            return SendEventAsync(_high_roller_label, "default");
        }
                
        private void High_roller_label_ShowDis()
        {
            _high_roller_label.StateMachine.SendEvent("show_dis");
        }
        
        private System.Threading.Tasks.Task High_roller_label_ShowDis_Async()
        {
            return SendEventAsync(_high_roller_label, "show_dis");
        }

        protected override void InitializeComponents()
        {
            // Resolved before base initialization, matching the order the other badge views use.
            _high_roller_label = _rootNode.FindById<ControlNode>("high_roller_label");
                
            base.InitializeComponents();
        }

        
        #endregion
    }
}
