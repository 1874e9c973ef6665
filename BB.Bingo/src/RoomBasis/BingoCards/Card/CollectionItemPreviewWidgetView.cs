/*
 * Shows a preview of an achieved collection item as a shadow card, built from a scene object.
 * InitializeComponents finds shadow_card and target_ph under the root, then item_ph and new_label
 * inside the shadow card. The public methods drive those nodes' state machines with string events.
 * Show and Hide move the shadow card between its "appear" and "default" states. ShowNewBadge turns
 * on the new label, and SetCollectionItemView fills the placeholder with a scaled item view.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    /// <summary>
    /// The scene package and object named here must contain every id looked up in
    /// InitializeComponents.
    /// </summary>
    [SceneResource("builtin/bingo/card", "item_achive_preview.object")]
    internal class CollectionItemPreviewWidgetView : UiControl, ICollectionItemPreviewWidgetView
    {
        private ControlNode _shadow_card;
        
        private ControlNode _target_ph;
        
        private ContainerNode _item_ph;
        
        private ControlNode _new_label;
        
        public CollectionItemPreviewWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
                base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// target_ph is found directly under the root rather than inside the shadow card, and is
        /// exposed so other code can use that node as a target.
        /// </summary>
        public ContainerNode Target => _target_ph;
        
        /// <summary>
        /// Adds the view into item_ph, which sits inside the shadow card, scaled to the
        /// placeholder's size.
        /// </summary>
        public void SetCollectionItemView(IContentView collectionItemView)
        {
            this._item_ph.AddWithScaling(collectionItemView);
        }

        public void Show()
        {
            this.Shadow_card_Appear();
        }
        
        /// <summary>
        /// Hiding sends "default" rather than a separate hide event, so the shadow card goes back
        /// to its default state.
        /// </summary>
        public void Hide()
        {
            this.Shadow_card_Default();
        }
        
        /// <summary>
        /// The badge is driven by new_label's "label_show" state, not by the shadow card's own
        /// label events.
        /// </summary>
        public void ShowNewBadge()
        {
            this.New_label_LabelShow();
        }
        
        private void Shadow_card_LabelHide()
        {
            this._shadow_card.StateMachine.SendEvent("label_hide");
        }
        
        private System.Threading.Tasks.Task Shadow_card_LabelHide_Async()
        {
            return this.SendEventAsync(this._shadow_card, "label_hide");
        }
        
        private void Shadow_card_LabelShow()
        {
            this._shadow_card.StateMachine.SendEvent("label_show");
        }
        
        private System.Threading.Tasks.Task Shadow_card_LabelShow_Async()
        {
            return this.SendEventAsync(this._shadow_card, "label_show");
        }
        
        private void Shadow_card_Default()
        {
            this._shadow_card.StateMachine.SendEvent("default");
        }
        
        private System.Threading.Tasks.Task Shadow_card_Default_Async()
        {
            return this.SendEventAsync(this._shadow_card, "default");
        }
        
        private void Shadow_card_Appear()
        {
            this._shadow_card.StateMachine.SendEvent("appear");
        }
        
        private System.Threading.Tasks.Task Shadow_card_Appear_Async()
        {
            return this.SendEventAsync(this._shadow_card, "appear");
        }
        
        private void New_label_LabelHide()
        {
            this._new_label.StateMachine.SendEvent("label_hide");
        }
        
        private System.Threading.Tasks.Task New_label_LabelHide_Async()
        {
            return this.SendEventAsync(this._new_label, "label_hide");
        }
        
        private void New_label_LabelShow()
        {
            this._new_label.StateMachine.SendEvent("label_show");
        }
        
        private System.Threading.Tasks.Task New_label_LabelShow_Async()
        {
            return this.SendEventAsync(this._new_label, "label_show");
        }
        
        /// <summary>
        /// item_ph and new_label are searched under _shadow_card, so shadow_card must be found
        /// first; the base call follows once all fields are set.
        /// </summary>
        protected override void InitializeComponents()
        {
            this._shadow_card = this._rootNode.FindById<ControlNode>("shadow_card");
            this._target_ph = this._rootNode.FindById<ControlNode>("target_ph");
            this._item_ph = this._shadow_card.FindById<ContainerNode>("item_ph");
            this._new_label = this._shadow_card.FindById<ControlNode>("new_label");
            base.InitializeComponents();
        }
    }
}
