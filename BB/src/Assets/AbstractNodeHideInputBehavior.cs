/*
 * Hides the platform soft keyboard when a touch is released outside every text editor under a
 * node, and leaves it open when the release lands on a line or block editor. It listens to a touch
 * translator from construction until Dispose.
 */
using System;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets
{
    public class AbstractNodeHideInputBehavior : IDisposable
    {
        private readonly AbstractTouchTranslator _translator;
        private readonly AbstractNode _node;

        public AbstractNodeHideInputBehavior(AbstractTouchTranslator translator, AbstractNode node)
        {
            this._translator = translator;
            this._node = node;
            this._translator.Translated += new Action<Event>(this.OnTranslated);
        }

        public void Dispose()
        {
            this._translator.Translated -= new Action<Event>(this.OnTranslated);
        }

        private void OnTranslated(Event e)
        {
            // Any event other than an UpEvent is ignored.
            if (!(e is UpEvent upEvent))
                return;
            // If the soft keyboard is already closed there is nothing to hide, so the editor
            // search is skipped.
            ISoftInput softInput = ((GameComponent)this._node).Game.Platform.SoftInput;
            if (!softInput.IsOpened)
                return;
            // A release inside any TextLineEditorNode or TextBlockEditorNode that FindByType
            // yields for the node returns early, so tapping into another field keeps the keyboard
            // up. With no such hit, or no editors at all, the keyboard is hidden.
            foreach (TextLineEditorNode textLineEditorNode in this._node.FindByType<TextLineEditorNode>())
            {
                if (((WidgetNode)textLineEditorNode).IsInPoint(upEvent.Touch.Location))
                    return;
            }
            foreach (TextBlockEditorNode textBlockEditorNode in this._node.FindByType<TextBlockEditorNode>())
            {
                if (((WidgetNode)textBlockEditorNode).IsInPoint(upEvent.Touch.Location))
                    return;
            }
            softInput.Hide();
        }
    }
}
