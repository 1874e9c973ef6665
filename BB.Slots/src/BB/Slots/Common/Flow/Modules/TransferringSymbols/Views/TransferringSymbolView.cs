/*
 * Wraps a symbol animation object used for transfers. The constructor looks for a "transfer"
 * interval action on the first control component and keeps its duration and a state switch.
 * GetTransferAction then runs that switch followed by a move of the same length. Without such an
 * action, the duration is 0 and the switch does nothing.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;
using System.Linq;
using BB.Slots.Common.Views;

namespace BB.Slots.Common.Flow.Modules.TransferringSymbols.Views
{
    public class TransferringSymbolView : SlotViewBase, ITransferringSymbolView
    {
        private readonly int _transferDuration;
        private readonly Action _transferAction;

        public TransferringSymbolView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            var symbolControl = root.FindByType<Monosyne.Scene.Components.IControlComponentHolder>().FirstOrDefault();
            if (symbolControl is not null)
            {
                if (symbolControl.ActionsCollection.TryGetValue("transfer", out var action) && action is AbstractIntervalAction intervalAction)
                {
                    // The cast truncates the millisecond duration, so 450.7 ms becomes 450.
                    _transferDuration = (int)intervalAction.DurationInMilliseconds;
                    _transferAction = () => symbolControl.ToState("transfer");
                    return;
                }
            }

            _transferDuration = 0;
            _transferAction = () => { };
        }

        public AbstractIntervalAction GetTransferAction(Vector2D start, Vector2D end)
        {
            // With dontWait set, the state switch is fired and the sequence goes straight on to
            // the move.
            var transferAction = new FuncIntervalAction(_transferAction, dontWait: true);
            var moveAction = Content.GetMoveAction(start, end, _transferDuration);
            
            return new SequenceInterval(transferAction, moveAction);
        }
    }
}
