/*
 * Drives the shadow card animation scene by putting a fixed tree of nodes into named states. The
 * tree has a root, a title node, a sound node, one center collection item and four indexed items,
 * and each item has a placeholder container and a badge with a new-item badge inside it.
 * InitializeComponents finds every node by id, walking down from the root. The constructor then
 * packs the four indexed items, their placeholders and their new badges into arrays, so callers
 * can address them by index 0 to 3. Public methods switch single nodes into states, while Play
 * returns an action that fires the root's "shadowcard" event and then waits out that state's
 * duration.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ShadowCard.Cards.Views
{
#pragma warning disable 109

    /// <summary>
    /// Ties this view to a scene resource, given as a package path and an object name.
    /// </summary>
    [PackageAttributes.SceneResourceAttribute(
        "builtin/bingo/shadowcard_anim",
        "shadow_card_anim.object")]
    internal class ShadowCardAnimView :
        UiControl,
        IShadowCardAnimView
    {
        /// <summary>
        /// New-item badges of the four indexed items, in item order 0 to 3. The center item's new
        /// badge is kept in its own field, so index-based calls never reach it.
        /// </summary>
        private readonly ControlNode[] _multiplyCollectionNewBadges;
        /// <summary>
        /// These node fields are assigned only in InitializeComponents, and their nesting follows
        /// the lookups there. Position, title and sound sit under root, the five items under
        /// position, collection_ph and badge under each item, and new_badge under each badge.
        /// </summary>
        private ControlNode _root;
        private ContainerNode _position;
        private ControlNode _collection_mechanics_title;
        private ControlNode _sound;
        private ControlNode _collection_item_center;
        private ControlNode _collection_item_0;
        private ControlNode _collection_item_1;
        private ControlNode _collection_item_2;
        private ControlNode _collection_item_3;
        private ContainerNode _collection_item_center_collection_ph;
        private ContainerNode _collection_item_0_collection_ph;
        private ContainerNode _collection_item_1_collection_ph;
        private ContainerNode _collection_item_2_collection_ph;
        private ContainerNode _collection_item_3_collection_ph;
        private ControlNode _collection_item_center_badge;
        private ControlNode _collection_item_0_badge;
        private ControlNode _collection_item_1_badge;
        private ControlNode _collection_item_2_badge;
        private ControlNode _collection_item_3_badge;
        private ControlNode _collection_item_center_badge_new_badge;
        private ControlNode _collection_item_0_badge_new_badge;
        private ControlNode _collection_item_1_badge_new_badge;
        private ControlNode _collection_item_2_badge_new_badge;
        private ControlNode _collection_item_3_badge_new_badge;

        /// <summary>
        /// Builds the index arrays from the node fields after the base constructor returns. The
        /// arrays copy the references the fields hold at that moment, so the lookups in
        /// InitializeComponents must already have run; a field assigned later would leave its array
        /// slot null. Index i in all three arrays refers to collection_item_i.
        /// </summary>
        public ShadowCardAnimView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            MultiplyCollectionHolders = new[]
            {
                _collection_item_0_collection_ph,
                _collection_item_1_collection_ph,
                _collection_item_2_collection_ph,
                _collection_item_3_collection_ph
            };

            _multiplyCollectionNewBadges = new[]
            {
                _collection_item_0_badge_new_badge,
                _collection_item_1_badge_new_badge,
                _collection_item_2_badge_new_badge,
                _collection_item_3_badge_new_badge
            };

            MultiplyCollectionContainers = new[]
            {
                _collection_item_0,
                _collection_item_1,
                _collection_item_2,
                _collection_item_3
            };
        }

        /// <summary>
        /// Placeholder and control node of the center item, which is the item the index-free
        /// overloads below act on.
        /// </summary>
        public ContainerNode CollectionHolder => _collection_item_center_collection_ph;
        public ControlNode CollectionContainer => _collection_item_center;
        /// <summary>
        /// Get-only and set once in the constructor. Both arrays hold four entries ordered like the
        /// items, so reading them with an index outside 0 to 3 throws IndexOutOfRangeException.
        /// </summary>
        public ContainerNode[] MultiplyCollectionHolders { get; }
        public ControlNode[] MultiplyCollectionContainers { get; }


        /// <summary>
        /// Starts nothing by itself; the caller has to run the returned action. The first step
        /// sends the root's "shadowcard" event, and the empty second step stretches the sequence by
        /// the duration StateUtils.FindStateDuration reports for that state. That duration is read
        /// when Play is called, not when the action runs.
        /// </summary>
        public AbstractIntervalAction Play()
        {
            return new SequenceInterval(
                new FuncIntervalAction(Root_Shadowcard, true),
                new EmptyIntervalAction(
                    StateUtils.FindStateDuration(_root, "shadowcard")));
        }

        /// <summary>
        /// Sends the root's "default" event at once instead of returning an action, so unlike Play
        /// there is nothing to wait on.
        /// </summary>
        public void Default()
        {
            Root_Default();
        }

        /// <summary>
        /// Acts only on the center item's new badge; the indexed overload below covers items 0 to
        /// 3.
        /// </summary>
        public void ShowNewBadge()
        {
            _collection_item_center_badge_new_badge.ToState("show");
        }

        /// <summary>
        /// Index selects an item's new badge; for example, 2 puts collection_item_2's new badge
        /// into "show". Values outside 0 to 3 throw IndexOutOfRangeException before any state
        /// changes.
        /// </summary>
        public void ShowNewBadge(int index)
        {
            _multiplyCollectionNewBadges[index].ToState("show");
        }

        /// <summary>
        /// Puts the center new badge into "empty" first, then the four indexed ones in array order
        /// 0 to 3.
        /// </summary>
        public void HideAllNewBadges()
        {
            _collection_item_center_badge_new_badge.ToState("empty");
            _multiplyCollectionNewBadges.ForEach(b => b.ToState("empty"));
        }

        /// <summary>
        /// The title node holds one state per mechanic: "collection_puzzle" for the puzzle title
        /// and "collection_card" for the card title.
        /// </summary>
        public void ShowCollectionPuzzleTitle()
        {
            _collection_mechanics_title.ToState("collection_puzzle");
        }

        public void ShowCollectionCardTitle()
        {
            _collection_mechanics_title.ToState("collection_card");
        }

        /// <summary>
        /// The center container switches between its "puzzle" and "shadowcard" states; the indexed
        /// overloads further down do the same for one entry of MultiplyCollectionContainers.
        /// </summary>
        public void ShowCollectionPuzzleContainer()
        {
            _collection_item_center.ToState("puzzle");
        }

        public void ShowCollectionCardsContainer()
        {
            _collection_item_center.ToState("shadowcard");
        }

        /// <summary>
        /// Goes through the MultiplyCollectionContainers property, so an index outside 0 to 3
        /// throws before any state changes.
        /// </summary>
        public void ShowCollectionPuzzleContainer(int index)
        {
            MultiplyCollectionContainers[index].ToState("puzzle");
        }
        
        public void ShowCollectionCardsContainer(int index)
        {
            MultiplyCollectionContainers[index].ToState("shadowcard");
        }

        /// <summary>
        /// Private helpers come in pairs per node and event. The plain one calls SendEvent on the
        /// node's state machine and returns at once, while the _Async one goes through the
        /// inherited SendEventAsync and returns its Task for a caller to await.
        /// </summary>
        private void Root_Default()
        {
            _root.StateMachine.SendEvent("default");
        }

        private Task Root_Default_Async()
        {
            return SendEventAsync(_root, "default");
        }

        /// <summary>
        /// Play passes this method as a delegate, which is why the root's "shadowcard" event fires
        /// only when the returned action runs, not when Play is called.
        /// </summary>
        private void Root_Shadowcard()
        {
            _root.StateMachine.SendEvent("shadowcard");
        }

        private Task Root_Shadowcard_Async()
        {
            return SendEventAsync(_root, "shadowcard");
        }

        private void Root_ShadowcardHide()
        {
            _root.StateMachine.SendEvent("shadowcard_hide");
        }

        private Task Root_ShadowcardHide_Async()
        {
            return SendEventAsync(_root, "shadowcard_hide");
        }

        /// <summary>
        /// Each collection item takes the events "shadowcard" and "puzzle", its badge takes "on"
        /// and "off", and its new badge takes "show" and "empty". The same six helper pairs repeat
        /// below for items 0 to 3.
        /// </summary>
        private void Collection_item_center_Shadowcard()
        {
            _collection_item_center.StateMachine.SendEvent("shadowcard");
        }

        private Task Collection_item_center_Shadowcard_Async()
        {
            return SendEventAsync(_collection_item_center, "shadowcard");
        }

        private void Collection_item_center_Puzzle()
        {
            _collection_item_center.StateMachine.SendEvent("puzzle");
        }

        private Task Collection_item_center_Puzzle_Async()
        {
            return SendEventAsync(_collection_item_center, "puzzle");
        }

        /// <summary>
        /// These events go to the badge node itself, which is the parent of the new badge handled
        /// by the next pairs.
        /// </summary>
        private void Collection_item_center_badge_Off()
        {
            _collection_item_center_badge.StateMachine.SendEvent("off");
        }

        private Task Collection_item_center_badge_Off_Async()
        {
            return SendEventAsync(_collection_item_center_badge, "off");
        }

        private void Collection_item_center_badge_On()
        {
            _collection_item_center_badge.StateMachine.SendEvent("on");
        }

        private Task Collection_item_center_badge_On_Async()
        {
            return SendEventAsync(_collection_item_center_badge, "on");
        }

        private void Collection_item_center_badge_new_badge_Empty()
        {
            _collection_item_center_badge_new_badge.StateMachine.SendEvent("empty");
        }

        private Task Collection_item_center_badge_new_badge_Empty_Async()
        {
            return SendEventAsync(_collection_item_center_badge_new_badge, "empty");
        }

        private void Collection_item_center_badge_new_badge_Show()
        {
            _collection_item_center_badge_new_badge.StateMachine.SendEvent("show");
        }

        private Task Collection_item_center_badge_new_badge_Show_Async()
        {
            return SendEventAsync(_collection_item_center_badge_new_badge, "show");
        }

        /// <summary>
        /// Helpers for item 0; the same set repeats for items 1, 2 and 3, each bound to that item's
        /// own fields.
        /// </summary>
        private void Collection_item_0_Shadowcard()
        {
            _collection_item_0.StateMachine.SendEvent("shadowcard");
        }

        private Task Collection_item_0_Shadowcard_Async()
        {
            return SendEventAsync(_collection_item_0, "shadowcard");
        }

        private void Collection_item_0_Puzzle()
        {
            _collection_item_0.StateMachine.SendEvent("puzzle");
        }

        private Task Collection_item_0_Puzzle_Async()
        {
            return SendEventAsync(_collection_item_0, "puzzle");
        }

        private void Collection_item_0_badge_Off()
        {
            _collection_item_0_badge.StateMachine.SendEvent("off");
        }

        private Task Collection_item_0_badge_Off_Async()
        {
            return SendEventAsync(_collection_item_0_badge, "off");
        }

        private void Collection_item_0_badge_On()
        {
            _collection_item_0_badge.StateMachine.SendEvent("on");
        }

        private Task Collection_item_0_badge_On_Async()
        {
            return SendEventAsync(_collection_item_0_badge, "on");
        }

        private void Collection_item_0_badge_new_badge_Empty()
        {
            _collection_item_0_badge_new_badge.StateMachine.SendEvent("empty");
        }

        private Task Collection_item_0_badge_new_badge_Empty_Async()
        {
            return SendEventAsync(_collection_item_0_badge_new_badge, "empty");
        }

        private void Collection_item_0_badge_new_badge_Show()
        {
            _collection_item_0_badge_new_badge.StateMachine.SendEvent("show");
        }

        private Task Collection_item_0_badge_new_badge_Show_Async()
        {
            return SendEventAsync(_collection_item_0_badge_new_badge, "show");
        }

        private void Collection_item_1_Shadowcard()
        {
            _collection_item_1.StateMachine.SendEvent("shadowcard");
        }

        private Task Collection_item_1_Shadowcard_Async()
        {
            return SendEventAsync(_collection_item_1, "shadowcard");
        }

        private void Collection_item_1_Puzzle()
        {
            _collection_item_1.StateMachine.SendEvent("puzzle");
        }

        private Task Collection_item_1_Puzzle_Async()
        {
            return SendEventAsync(_collection_item_1, "puzzle");
        }

        private void Collection_item_1_badge_Off()
        {
            _collection_item_1_badge.StateMachine.SendEvent("off");
        }

        private Task Collection_item_1_badge_Off_Async()
        {
            return SendEventAsync(_collection_item_1_badge, "off");
        }

        private void Collection_item_1_badge_On()
        {
            _collection_item_1_badge.StateMachine.SendEvent("on");
        }

        private Task Collection_item_1_badge_On_Async()
        {
            return SendEventAsync(_collection_item_1_badge, "on");
        }

        private void Collection_item_1_badge_new_badge_Empty()
        {
            _collection_item_1_badge_new_badge.StateMachine.SendEvent("empty");
        }

        private Task Collection_item_1_badge_new_badge_Empty_Async()
        {
            return SendEventAsync(_collection_item_1_badge_new_badge, "empty");
        }

        private void Collection_item_1_badge_new_badge_Show()
        {
            _collection_item_1_badge_new_badge.StateMachine.SendEvent("show");
        }

        private Task Collection_item_1_badge_new_badge_Show_Async()
        {
            return SendEventAsync(_collection_item_1_badge_new_badge, "show");
        }

        private void Collection_item_2_Shadowcard()
        {
            _collection_item_2.StateMachine.SendEvent("shadowcard");
        }

        private Task Collection_item_2_Shadowcard_Async()
        {
            return SendEventAsync(_collection_item_2, "shadowcard");
        }

        private void Collection_item_2_Puzzle()
        {
            _collection_item_2.StateMachine.SendEvent("puzzle");
        }

        private Task Collection_item_2_Puzzle_Async()
        {
            return SendEventAsync(_collection_item_2, "puzzle");
        }

        private void Collection_item_2_badge_Off()
        {
            _collection_item_2_badge.StateMachine.SendEvent("off");
        }

        private Task Collection_item_2_badge_Off_Async()
        {
            return SendEventAsync(_collection_item_2_badge, "off");
        }

        private void Collection_item_2_badge_On()
        {
            _collection_item_2_badge.StateMachine.SendEvent("on");
        }

        private Task Collection_item_2_badge_On_Async()
        {
            return SendEventAsync(_collection_item_2_badge, "on");
        }

        private void Collection_item_2_badge_new_badge_Empty()
        {
            _collection_item_2_badge_new_badge.StateMachine.SendEvent("empty");
        }

        private Task Collection_item_2_badge_new_badge_Empty_Async()
        {
            return SendEventAsync(_collection_item_2_badge_new_badge, "empty");
        }

        private void Collection_item_2_badge_new_badge_Show()
        {
            _collection_item_2_badge_new_badge.StateMachine.SendEvent("show");
        }

        private Task Collection_item_2_badge_new_badge_Show_Async()
        {
            return SendEventAsync(_collection_item_2_badge_new_badge, "show");
        }

        private void Collection_item_3_Shadowcard()
        {
            _collection_item_3.StateMachine.SendEvent("shadowcard");
        }

        private Task Collection_item_3_Shadowcard_Async()
        {
            return SendEventAsync(_collection_item_3, "shadowcard");
        }

        private void Collection_item_3_Puzzle()
        {
            _collection_item_3.StateMachine.SendEvent("puzzle");
        }

        private Task Collection_item_3_Puzzle_Async()
        {
            return SendEventAsync(_collection_item_3, "puzzle");
        }

        private void Collection_item_3_badge_Off()
        {
            _collection_item_3_badge.StateMachine.SendEvent("off");
        }

        private Task Collection_item_3_badge_Off_Async()
        {
            return SendEventAsync(_collection_item_3_badge, "off");
        }

        private void Collection_item_3_badge_On()
        {
            _collection_item_3_badge.StateMachine.SendEvent("on");
        }

        private Task Collection_item_3_badge_On_Async()
        {
            return SendEventAsync(_collection_item_3_badge, "on");
        }

        private void Collection_item_3_badge_new_badge_Empty()
        {
            _collection_item_3_badge_new_badge.StateMachine.SendEvent("empty");
        }

        private Task Collection_item_3_badge_new_badge_Empty_Async()
        {
            return SendEventAsync(_collection_item_3_badge_new_badge, "empty");
        }

        private void Collection_item_3_badge_new_badge_Show()
        {
            _collection_item_3_badge_new_badge.StateMachine.SendEvent("show");
        }

        private Task Collection_item_3_badge_new_badge_Show_Async()
        {
            return SendEventAsync(_collection_item_3_badge_new_badge, "show");
        }

        /// <summary>
        /// Title events use the same names as the states that ShowCollectionCardTitle and
        /// ShowCollectionPuzzleTitle move the title to through ToState.
        /// </summary>
        private void Collection_mechanics_title_CollectionCard()
        {
            _collection_mechanics_title.StateMachine.SendEvent("collection_card");
        }

        private Task Collection_mechanics_title_CollectionCard_Async()
        {
            return SendEventAsync(_collection_mechanics_title, "collection_card");
        }

        private void Collection_mechanics_title_CollectionPuzzle()
        {
            _collection_mechanics_title.StateMachine.SendEvent("collection_puzzle");
        }

        private Task Collection_mechanics_title_CollectionPuzzle_Async()
        {
            return SendEventAsync(_collection_mechanics_title, "collection_puzzle");
        }

        /// <summary>
        /// The sound node, found directly under the root, takes the "on" and "off" events.
        /// </summary>
        private void Sound_Off()
        {
            _sound.StateMachine.SendEvent("off");
        }

        private Task Sound_Off_Async()
        {
            return SendEventAsync(_sound, "off");
        }

        private void Sound_On()
        {
            _sound.StateMachine.SendEvent("on");
        }

        private Task Sound_On_Async()
        {
            return SendEventAsync(_sound, "on");
        }

        /// <summary>
        /// Finds every node by id from the top down. Root comes from the scene's root node,
        /// position from root, the items from position, each placeholder and badge from its item,
        /// and each new badge from its badge. Each lookup uses a field set by an earlier line, so
        /// moving a line above its parent's lookup would call FindById on a null reference.
        /// </summary>
        protected override void InitializeComponents()
        {
            _root = _rootNode.FindById<ControlNode>("root");
            _position = _root.FindById<ContainerNode>("position");
            _collection_mechanics_title = _root.FindById<ControlNode>("collection_mechanics_title");
            _sound = _root.FindById<ControlNode>("sound");
            _collection_item_center = _position.FindById<ControlNode>("collection_item_center");
            _collection_item_0 = _position.FindById<ControlNode>("collection_item_0");
            _collection_item_1 = _position.FindById<ControlNode>("collection_item_1");
            _collection_item_2 = _position.FindById<ControlNode>("collection_item_2");
            _collection_item_3 = _position.FindById<ControlNode>("collection_item_3");
            // All five items share the child ids "collection_ph", "badge" and "new_badge", so each
            // search starts from the item's own node, and that is what tells the five copies
            // apart.
            _collection_item_center_collection_ph = _collection_item_center.FindById<ContainerNode>("collection_ph");
            _collection_item_0_collection_ph = _collection_item_0.FindById<ContainerNode>("collection_ph");
            _collection_item_1_collection_ph = _collection_item_1.FindById<ContainerNode>("collection_ph");
            _collection_item_2_collection_ph = _collection_item_2.FindById<ContainerNode>("collection_ph");
            _collection_item_3_collection_ph = _collection_item_3.FindById<ContainerNode>("collection_ph");
            _collection_item_center_badge = _collection_item_center.FindById<ControlNode>("badge");
            _collection_item_0_badge = _collection_item_0.FindById<ControlNode>("badge");
            _collection_item_1_badge = _collection_item_1.FindById<ControlNode>("badge");
            _collection_item_2_badge = _collection_item_2.FindById<ControlNode>("badge");
            _collection_item_3_badge = _collection_item_3.FindById<ControlNode>("badge");
            _collection_item_center_badge_new_badge = _collection_item_center_badge.FindById<ControlNode>("new_badge");
            _collection_item_0_badge_new_badge = _collection_item_0_badge.FindById<ControlNode>("new_badge");
            _collection_item_1_badge_new_badge = _collection_item_1_badge.FindById<ControlNode>("new_badge");
            _collection_item_2_badge_new_badge = _collection_item_2_badge.FindById<ControlNode>("new_badge");
            _collection_item_3_badge_new_badge = _collection_item_3_badge.FindById<ControlNode>("new_badge");
            // The base implementation runs last, after every field in this class has been
            // assigned.
            base.InitializeComponents();
        }
    }
}
