/*
 * A container node that raises Clicked whenever an up event targets it, and returns false for
 * every event.
 */
using System;
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Events;

namespace BB.Slots.Common.Ui
{
    public class ClickAnywhereNode : DelegateContainerNode
    {
        /// <summary>
        /// Starts with an empty handler so Invoke never meets a null delegate.
        /// </summary>
        public event Action Clicked = () => { };

        public ClickAnywhereNode(Game game) : base(game, () => {}, 0)
        {
        }

        protected override bool HandleTargetEvent(Event e)
        {
            if (e is UpEvent)
            {
                Clicked.Invoke();
            }

            return false;
        }
    }
}
