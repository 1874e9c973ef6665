/*
 * Drives a card's progress bar by switching named states on scene nodes found under the root node.
 * The constructor binds the bar's container, and SetProgressBarMaxItemsAmount must run next to
 * look up one node and one state holder per slot. Without it, ShowBarIndicator and
 * GetBarIndicatorPosition hit null arrays. Slot indices are zero-based, but node ids are
 * one-based.
 */
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB.Assets;
using BB.MonosyneExt.Utils;

using CardNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal class DynamicPatternCardProgressBarView
        : UiControl, IDynamicPatternCardProgressBarView
    {
        private readonly IControlComponentHolder _progressBarStates;
        private IControlComponentHolder[] _progressBarItemsStates;
        private AbstractNode[] _progressBarItems;

        public DynamicPatternCardProgressBarView(CardNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The container with id "extra_zone" holds the capacity states that
            // SetProgressBarCapacity switches between.
            _progressBarStates = rootNode.FindById<IControlComponentHolder>("extra_zone");
        }

        /// <summary>
        /// Replaces both arrays on each call, so slots bound earlier are dropped. A zero amount
        /// leaves empty arrays, and then any index throws.
        /// </summary>
        public void SetProgressBarMaxItemsAmount(int maxAmount)
        {
            _progressBarItems = new AbstractNode[maxAmount];
            _progressBarItemsStates = new IControlComponentHolder[maxAmount];

            for (int i = 0; i < maxAmount; i++)
            {
                // Index 0 maps to id "item_1" and index 2 to "item_3". The same id is looked up
                // twice, once as a node for positions and once as a state holder.
                _progressBarItems[i] = _rootNode.FindById<AbstractNode>($"item_{i + 1}");
                _progressBarItemsStates[i] = _rootNode.FindById<IControlComponentHolder>($"item_{i + 1}");
            }
        }

        public void SetProgressBarCapacity(int capacity)
        {
            // A capacity of 4 selects state "items_4".
            _progressBarStates.ToState($"items_{capacity}");
        }

        public void ShowBarIndicator(int indicatorIndex)
        {
            _progressBarItemsStates[indicatorIndex].ToState("show");
        }

        public Vector2D GetBarIndicatorPosition(int indicatorIndex)
        {
            // Gives the world position rather than the local one, so callers can place things
            // relative to the whole scene.
            return _progressBarItems[indicatorIndex].TransformModel.WorldTransform.Position;
        }
    }
}
