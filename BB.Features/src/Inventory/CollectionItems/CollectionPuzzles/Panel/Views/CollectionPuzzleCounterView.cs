/*
 * Binds the puzzle counter scene object and exposes two operations: writing collected/total text
 * into its label, and sending the counter's state machine an update event to play its animation.
 * Node references are looked up by id in InitializeComponents.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views
{
    [SceneResource("builtin/features/inventory/inventory", "puzzle_counter.object")]
    public class CollectionPuzzleCounterView : UiControl, ICollectionPuzzleCounterView
    {
        private ControlNode _puzzle_counter;
        private BitmapTextNode _amount_tf;

        public CollectionPuzzleCounterView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
        }

        public void SetPuzzleAmount(int currentAmount, int maxAmount)
        {
            // Formats the label as current/total; for example, 3 and 10 give "3/10".
            _amount_tf.SetText($"{currentAmount}/{maxAmount}");
        }

        public void ShowUpdateAnimation()
        {
            Puzzle_counter_Update();
        }

        private void Puzzle_counter_Default() => _puzzle_counter.StateMachine.SendEvent("default");

        private System.Threading.Tasks.Task Puzzle_counter_Default_Async() => SendEventAsync(_puzzle_counter, "default");

        private void Puzzle_counter_Update() => _puzzle_counter.StateMachine.SendEvent("update");

        private System.Threading.Tasks.Task Puzzle_counter_Update_Async() => SendEventAsync(_puzzle_counter, "update");

        protected override void InitializeComponents()
        {
            // amount_tf is searched inside puzzle_counter, not across the whole root.
            _puzzle_counter = _rootNode.FindById<ControlNode>("puzzle_counter");
            _amount_tf = _puzzle_counter.FindById<BitmapTextNode>("amount_tf");

            base.InitializeComponents();
        }
    }
}
