/*
 * Out-of-dice tooltip that drives its root control's state machine: showing moves it to the "anim"
 * state and hiding moves it to "hide", each after the base Tooltip logic runs.
 */
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame
{
    internal class OutOfDiceTooltip : Tooltip, IOutOfDiceTooltip
    {
        private readonly IControlComponentHolder _tooltipControl;
        public OutOfDiceTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, BB.UI.InputManager touchTranslator) : base(rootNode, contentManager, touchTranslator)
        {
            // The root node must implement IControlComponentHolder; otherwise this cast throws
            // during construction.
            _tooltipControl = (IControlComponentHolder) rootNode;
        }

        /// <summary>
        /// Reports an empty bounding rectangle and, below, returns offsets unchanged to the base
        /// Tooltip.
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
            StateUtils.ToState(_tooltipControl, "anim");
        }

        protected override void OnHide()
        {
            base.OnHide();
            StateUtils.ToState(_tooltipControl, "hide");
        }
    }
}
