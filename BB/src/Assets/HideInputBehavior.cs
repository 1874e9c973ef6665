/*
 * Closes the on-screen keyboard when a tap lands outside the text editor that currently owns it.
 * Nothing happens for other event types, when the keyboard is closed, when it belongs to another
 * receiver, or when the tap is inside the editor.
 */
using Monosyne;
using Monosyne.Events;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets
{
    public class HideInputBehavior<TCursor, TGlyphProvider> : AbstractHideInputBehavior<TCursor, TGlyphProvider>
        where TCursor : AbstractVisualCursor<TGlyphProvider>, new()
        where TGlyphProvider : BaseGlyphProvider
    {
        public HideInputBehavior(AbstractTouchTranslator translator,
            AbstractTextEditorNode<TCursor, TGlyphProvider> textEdit) :
            base(translator, textEdit)
        {
        }

        protected override void OnTranslated(Event e)
        {
            if (!(e is TapEvent tapEvent))
                return;

            var softInput = TextEdit.Game.Platform.SoftInput;
            if (!softInput.IsOpened)
                return;

            if (!ReferenceEquals(softInput.Receiver, TextEdit))
                return;

            if (TextEdit.IsInPoint(tapEvent.Touch.Location))
                return;

            // The editor receives the hidden SoftInputEvent before the platform keyboard itself is
            // hidden.
            TextEdit.SendEvent(new SoftInputEvent(SoftInputState.Hidden));
            softInput.Hide();
        }
    }
}
