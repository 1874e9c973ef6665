/*
 * Displays a collection item that was just achieved on a bingo card, built from a scene object.
 * InitializeComponents finds the named nodes in a chain: item_achieved, then collection_type, then
 * item_container and new_badge, then item_ph. Every later call depends on those fields being set.
 * The public methods then send string events to the state machines of those nodes.
 * SetCollectionView places an external item view in the placeholder, SetViewType picks the card or
 * puzzle styling, and Show and ShowNewBadge switch on the main panel and the badge.
 */
using BB.Assets;
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    /// <summary>
    /// The attribute names the scene package and object this view is built from, so every id looked
    /// up in InitializeComponents must exist in that object.
    /// </summary>
    [SceneResource("builtin/bingo/card", "item_achieved.object")]
    internal class CollectionItemAchievedView : UiControl, ICollectionItemAchievedView
    {
        /// <summary>
        /// Outermost found node, whose state machine takes "show" and "hide"; every other node is
        /// searched for beneath it.
        /// </summary>
        private ControlNode _item_achieved;
        
        private ControlNode _collection_type;
        
        private ContainerNode _item_container;
        
        private ControlNode _new_badge;
        
        private ContainerNode _item_ph;
        
        public CollectionItemAchievedView(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
                base(rootNode, contentManager)
        {
        }
        
        /// <summary>
        /// The item view is added into the item_ph placeholder and scaled to fit it, so _item_ph
        /// must already be set by InitializeComponents.
        /// </summary>
        public void SetCollectionView(ICollectionItemView collectionView)
        {
            this._item_ph.AddWithScaling(collectionView);
        }
        
        public void SetViewType(CollectionType collectionType)
        {
            // Only Puzzle gets the puzzle styling; Card and any other or unlisted CollectionType
            // value fall back to the card styling.
            switch (collectionType)
            {
                case CollectionType.Card:
                    this.Collection_type_CollectionCard();
                    return;
                
                case CollectionType.Puzzle:
                    this.Collection_type_CollectionPuzzle();
                    return;
                
                default:
                    this.Collection_type_CollectionCard();
                    return;
            }
        }
        
        public void Show()
        {
            this.Item_achieved_Show();
        }
        
        public void ShowNewBadge()
        {
            this.New_badge_On();
        }
        
        private void Item_achieved_Hide()
        {
            this._item_achieved.StateMachine.SendEvent("hide");
        }
        
        /// <summary>
        /// Task-returning variant that sends the same event through SendEventAsync, so a caller can
        /// await the state change.
        /// </summary>
        private System.Threading.Tasks.Task Item_achieved_Hide_Async()
        {
            return this.SendEventAsync(this._item_achieved, "hide");
        }
        
        private void Item_achieved_Show()
        {
            this._item_achieved.StateMachine.SendEvent("show");
        }
        
        private System.Threading.Tasks.Task Item_achieved_Show_Async()
        {
            return this.SendEventAsync(this._item_achieved, "show");
        }
        
        private void Collection_type_CollectionCard()
        {
            this._collection_type.StateMachine.SendEvent("collection_card");
        }
        
        private System.Threading.Tasks.Task Collection_type_CollectionCard_Async()
        {
            return this.SendEventAsync(this._collection_type, "collection_card");
        }
        
        private void Collection_type_CollectionPuzzle()
        {
            this._collection_type.StateMachine.SendEvent("collection_puzzle");
        }
        
        private System.Threading.Tasks.Task Collection_type_CollectionPuzzle_Async()
        {
            return this.SendEventAsync(this._collection_type, "collection_puzzle");
        }
        
        private void New_badge_Off()
        {
            this._new_badge.StateMachine.SendEvent("off");
        }
        
        private System.Threading.Tasks.Task New_badge_Off_Async()
        {
            return this.SendEventAsync(this._new_badge, "off");
        }
        
        private void New_badge_On()
        {
            this._new_badge.StateMachine.SendEvent("on");
        }
        
        private System.Threading.Tasks.Task New_badge_On_Async()
        {
            return this.SendEventAsync(this._new_badge, "on");
        }
        
        /// <summary>
        /// Each FindById searches under the node found on the previous line, so the lookups must
        /// stay in this order; the base call comes only after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            this._item_achieved = this._rootNode.FindById<ControlNode>("item_achieved");
            this._collection_type = this._item_achieved.FindById<ControlNode>("collection_type");
            this._item_container = this._collection_type.FindById<ContainerNode>("item_container");
            this._new_badge = this._collection_type.FindById<ControlNode>("new_badge");
            this._item_ph = this._item_container.FindById<ContainerNode>("item_ph");
            base.InitializeComponents();
        }
    }
}
