/*
 * Wraps a tooltip node tree. The constructor finds the "tooltip" component holder, and Show and
 * Hide switch it between the "appear" and "empty" states. Other methods fill the text node and
 * place content views into the containers named htgItem_0, htgItem_1 and htgItem_2. Each lookup
 * searches the content tree by id at call time.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    public class SlotsMiniGameTooltipView : UiControl, ISlotsMiniGameTooltipView
    {
        
        private readonly IControlComponentHolder _tooltip;
 
        public SlotsMiniGameTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _tooltip = rootNode.FindById<IControlComponentHolder>("tooltip");
        }

        /// <summary>
        /// Used for a single item; SetHtgItems fills the other two slots.
        /// </summary>
        public void SetHtgItem(IContentView item)
        {
            var htgItem0 = Content.FindById<ContainerNode>("htgItem_0");
            htgItem0.AddChild(item);
        }
        
        /// <summary>
        /// The first item goes to slot 1 and the last to slot 2, so a one-item collection passes
        /// the same item to both. An empty collection throws from First.
        /// </summary>
        public void SetHtgItems(IReadOnlyCollection<IContentView> items)
        {
            var htgItem1 = Content.FindById<ContainerNode>("htgItem_1");
            htgItem1.AddChild(items.First());
            
            var htgItem2 = Content.FindById<ContainerNode>("htgItem_2");
            htgItem2.AddChild(items.Last());
        }

        [SuppressMessage("Args", "StringLiteralTypo", Justification = "Node names")]
        public void SetText(string text)
        {
            var tooltipText = Content.FindById<AbstractTextRendererNode>("tooltip_text");
            tooltipText.ChangeText(text);
        }

        /// <summary>
        /// The state task is not awaited, so Show and Hide return before the transition finishes.
        /// </summary>
        public void Show()
        {
            _tooltip.ToStateAsync("appear");
        }

        public void Hide()
        {
            _tooltip.ToStateAsync("empty");
        }
    }
}
