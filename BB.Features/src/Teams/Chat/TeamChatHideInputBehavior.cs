/*
 * Closes the soft keyboard for the chat input when the user taps elsewhere. A tap on the done
 * button confirms the text, a tap outside the editor cancels it, and a tap inside the editor
 * changes nothing.
 */
using Monosyne.Components;
using JetBrains.Annotations;
using Monosyne.Events;
using Monosyne;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using Monosyne.Glyph;
using BB.Assets;

namespace BB.Features.Teams.Chat {
    public class TeamChatHideInputBehavior<TCursor, TGlyphProvider> : AbstractHideInputBehavior<TCursor, TGlyphProvider> 
        where TCursor : AbstractVisualCursor<TGlyphProvider>, new() 
        where TGlyphProvider : BaseGlyphProvider {

        private readonly AbstractButtonNode _doneButton;

        public TeamChatHideInputBehavior(AbstractTouchTranslator translator, AbstractTextEditorNode<TCursor, TGlyphProvider> textEdit, AbstractButtonNode doneButton) : base(translator, textEdit) {
            _doneButton = doneButton;
        }

        protected override void OnTranslated(Event e) {
            // Only pointer events other than moves and releases count, and only while the keyboard
            // is open for this editor.
            if (e is AbstractPointerEvent pointerEvent && !(e is PointerMoveEvent) && !(e is UpEvent)) {
                var softInput = TextEdit.Game.Platform.SoftInput;
                if (!softInput.IsOpened || softInput.Receiver != TextEdit) {
					return;
				}

                // The done button is checked first, so a tap on it confirms even where it overlaps
                // the editor.
                if (_doneButton.IsInPoint(pointerEvent.Touch.Location)) {
                    TextEdit.SendEvent(new SoftInputEvent(SoftInputState.Confirmed));
                    softInput.Hide();
                    return;
                }

                if (!TextEdit.IsInPoint(pointerEvent.Touch.Location)) {
                    TextEdit.SendEvent(new SoftInputEvent(SoftInputState.Canceled));
                    softInput.Hide();
                }
            }
        }
    }

}
