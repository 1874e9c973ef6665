/*
 * Base for behaviors that subscribe to a touch translator's Translated event when constructed and
 * pass each translated event to a subclass's OnTranslated, which also has the text editor node it
 * was given; Dispose unsubscribes.
 */
using System;
using Monosyne.Events;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets
{
    public abstract class AbstractHideInputBehavior<TCursor, TGlyphProvider> : IDisposable
      where TCursor : AbstractVisualCursor<TGlyphProvider>, new()
      where TGlyphProvider : BaseGlyphProvider
    {
        private readonly AbstractTouchTranslator _translator;
        protected readonly AbstractTextEditorNode<TCursor, TGlyphProvider> TextEdit;

        protected AbstractHideInputBehavior(
          AbstractTouchTranslator translator,
          AbstractTextEditorNode<TCursor, TGlyphProvider> textEdit)
        {
            this._translator = translator;
            this.TextEdit = textEdit;
            this._translator.Translated += new Action<Event>(this.OnTranslated);
        }

        public void Dispose()
        {
            // A new delegate built from the same instance and method compares equal to the one
            // added in the constructor, so this removes that handler.
            this._translator.Translated -= new Action<Event>(this.OnTranslated);
        }

        protected abstract void OnTranslated(Event e);
    }
}
