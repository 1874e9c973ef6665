/*
 * Tooltip whose showing switches its root node to the "anim" state and whose hiding switches it to
 * "hide". The parameterless Show opens it at the placeholder stored by SetPlaceholder, which
 * DiceMinigameViewBase supplies when the tooltip is assigned.
 */
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class OutOfDiceTooltip : Tooltip, IOutOfDiceTooltip
    {
        private readonly IControlComponentHolder _tooltipControl;
        private ContainerNode _placeholder;

        public OutOfDiceTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager touchTranslator) 
            : base(rootNode, contentManager, touchTranslator)
        {
            _tooltipControl = (IControlComponentHolder) rootNode;
        }

        /// <summary>
        /// Reports empty bounds here and, in HandleOffset, returns offsets unchanged, overriding
        /// both Tooltip hooks.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            return Rectangle.Empty;
        }

        protected override Vector2D HandleOffset(Vector2D offset)
        {
            return offset;
        }

        protected override void OnShow()
        {
            base.OnShow();

            _tooltipControl.ToState("anim");
        }

        protected override void OnHide()
        {
            base.OnHide();
            
            _tooltipControl.ToState("hide");
        }

        /// <summary>
        /// Until SetPlaceholder runs, _placeholder is null, and that null is what gets passed to
        /// Show.
        /// </summary>
        public void Show()
        {
            Show(_placeholder);
        }

        public void SetPlaceholder(ContainerNode placeholder)
        {
            _placeholder = placeholder;
        }
    }
}
