/*
 * Drives one bingo cell's view in the first tutorial round. The constructor caches every "numbers"
 * text node and the "text_states" control, and Configure writes the cell's number into all of
 * those nodes. MarkReadyForDaub switches the root control, and the daub alert methods switch the
 * text control. The remaining methods hand event hookup, reparenting and world position through to
 * callers.
 */
using System;
using System.Collections.Generic;
using BB.Features.FtueRound.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    internal class FtueCellComponent
    {
        private readonly ControlNode _rootNode;
        private readonly List<AbstractTextRendererNode> _textNodes;
        private readonly IControlComponentHolder _cellTextControl;

        public FtueCellComponent(ControlNode rootNode)
        {
            _rootNode = rootNode;
            // FindAllById gives a list, so several text renderers can carry the same number;
            // Configure updates every one of them.
            _textNodes = rootNode.FindAllById<AbstractTextRendererNode>("numbers");
            _cellTextControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("text_states");
        }

        public void Configure(FtueCell cell)
        {
            var number = cell.Number.ToString();
            foreach (var textNode in _textNodes)
            {
                textNode.SetText(number);
            }
        }

        public void AddEventHandler(Action<ParamEvent<string>> handler)
        {
            _rootNode.AddEventHandler(handler);
        }

        /// <summary>
        /// Each modifier maps to its own "up_ready" state name. A value not listed in the switch
        /// leaves the root state unchanged.
        /// </summary>
        public void MarkReadyForDaub(FtueCellModifiers modifier)
        {
            switch (modifier)
            {
                case FtueCellModifiers.None:
                    _rootNode.ToState("up_ready");
                    break;

                case FtueCellModifiers.Coins:
                    _rootNode.ToState("up_ready_coins");
                    break;

                case FtueCellModifiers.Chest:
                    _rootNode.ToState("up_ready_chest");
                    break;

                case FtueCellModifiers.InstantWin:
                    _rootNode.ToState("up_ready_instant");
                    break;
            }
        }

        public void ShowDaubAlert()
        {
            _cellTextControl.ToState("daubAlert");
        }

        /// <summary>
        /// Returns the text control to "default_text", which undoes the "daubAlert" state set by
        /// ShowDaubAlert.
        /// </summary>
        public void HideDaubAlert()
        {
            _cellTextControl.ToState("default_text");
        }

        /// <summary>
        /// Passes back the IDisposable from SwapParentSavingPosition unchanged, so the caller
        /// decides when to dispose it.
        /// </summary>
        public IDisposable SwapParent(ContainerNode newParent)
        {
            return _rootNode.SwapParentSavingPosition(newParent);
        }

        /// <summary>
        /// Delegates to the shared helper, which adds the bounding rect midpoint to the node's
        /// world position.
        /// </summary>
        public Vector2D GetWorldCenteredPosition()
        {
            return FtueRoundComponentsUtils.GetWorldCenteredPosition(_rootNode);
        }
    }
}
