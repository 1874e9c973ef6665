/*
 * Item view for the coloring round summary. It shows an item count and plays an "anim" state that
 * serves as the item's fly animation.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Utils;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary.Views
{
    internal class ColoringItemView : UiControl, IColoringItemView
    {
        private readonly AbstractTextRendererNode _counterTextNode;
        private readonly IControlComponentHolder _itemStates;
        
        public ColoringItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // FindByIdAndVerify is used for both nodes, so these ids are required in the layout.
            _counterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_item_count");
            _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
            // The duration is read once from the "anim" state, so FlyDurationMs matches the action
            // GetFlyAction returns.
            FlyDurationMs = _itemStates.FindStateDuration("anim");
        }

        public float FlyDurationMs { get; }

        public void SetItemCount(int value)
        {
            _counterTextNode.SetText(value.ToString());
        }

        public AbstractAction GetFlyAction()
        {
           // Returns an action that switches to "anim" and completes when that state has finished.
           return  _itemStates.ChangeStateAndWait("anim");
        }
    }
}
