/*
 * Turns a text display into an editable field. Every edit funnels through InsertText, which
 * filters each character through OnAcceptChar, applies MaxLength and replaces the current
 * selection. Backspace over a selection, cut and paste all reuse it. KeyPress, Touch and Move turn
 * input into caret moves or edits on the shared uiTextCursor. Each of them resets blinkStart so
 * the caret is drawn at once. Painting adds a read-only fill, an invalid border, per-line
 * selection rectangles and a blinking caret on top of the base text lines, and keeps asking for
 * repaints while focused.
 */
using System;
using SkiaSharp;

namespace lornerex.App.UI
{
    /// <summary>
    /// Editable text: a uiText with a caret and a selection (uiTextCursor), keyboard editing,
    /// clipboard, password masking, a length limit, read-only and validity display. Characters go
    /// through OnAcceptChar first; Enter (single line) raises OnEnter, Escape OnEscape, and losing
    /// the focus OnFocusLost.
    /// </summary>
    [dataComponent("TextInput")]
    public class uiTextInput : uiText
    {
        /// <summary>
        /// Holds the caret position and the selection anchor. Every text change is followed by
        /// Validate or MoveTo with the new length, so it never points past the end.
        /// </summary>
        private readonly uiTextCursor cursor = new uiTextCursor();
        private bool isPassword;
        private bool isMultiline;
        private bool isValid = true;
        /// <summary>
        /// Tick count from which the caret blink phase is measured. Resetting it makes the caret
        /// visible for the next 500 ms.
        /// </summary>
        private long blinkStart = Environment.TickCount64;

        public uiTextInput(string classes = null, uiStyle style = null) : base(classes, style)
        {
            // Replaces the base setup with the text-input variant, so fluent setup calls reach the
            // input's properties.
            Setup = new uiTextInputSetup(this);
            IsFocusable = true;
            isSingleLine = true;
            isWrap = false;
            ColorSelection = Theme.Color_Selection;
            ColorCursor = Theme.Color_Cursor;
            ColorReadOnlyForeground = Theme.Color_ReadOnlyForeground;
            ColorReadOnlyBackground = Theme.Color_ControlBackgroundReadOnly;
            // Applied after the theme colours, so class styles can override them.
            Style.Apply(this, classes);
        }

        public new uiTextInputSetup Setup { get; private set; }

        public SKColor ColorSelection { get; set; }
        public SKColor ColorCursor { get; set; }
        public SKColor ColorReadOnlyForeground { get; set; }
        public SKColor ColorReadOnlyBackground { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>Zero means no limit.</summary>
        public int MaxLength { get; set; }

        public bool IsPassword
        {
            get => isPassword;
            // Masking changes the displayed string, so the text layout must be rebuilt.
            set { isPassword = value; InvalidateTextLayout(); }
        }

        /// <summary>Multi-line inputs take Enter as a new line and wrap; single-line ones raise OnEnter.</summary>
        public bool IsMultiline
        {
            get => isMultiline;
            set
            {
                // Keeps the base layout flags in step: multi-line means wrapping and no
                // single-line mode, and single-line means the reverse.
                isMultiline = value;
                isSingleLine = !value;
                isWrap = value;
                InvalidateTextLayout();
            }
        }

        /// <summary>An invalid input shows its border in the theme's invalid colour.</summary>
        public bool IsValid
        {
            get => isValid;
            // Repaints only on a real change.
            set { if (isValid != value) { isValid = value; Invalidate(); } }
        }

        public event Action<uiTextInput, uiAcceptCharEventArgs> OnAcceptChar;
        public event Action<uiTextInput> OnEnter;
        public event Action<uiTextInput> OnEscape;
        public event Action<uiTextInput> OnFocusLost;

        /// <summary>
        /// A read-only input does not ask for the keyboard.
        /// </summary>
        public override bool IsKeyboardRequested => !IsReadOnly;

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                // Clamps the caret and selection to the new length, since text set from outside
                // may be shorter.
                cursor.Validate(text.Length);
            }
        }

        /// <summary>The text entered (the same as Text).</summary>
        public string Value
        {
            get => Text;
            set => Text = value;
        }

        /// <summary>
        /// One bullet per character keeps display indices equal to text indices, so caret and
        /// selection positions still line up with the masked glyphs.
        /// </summary>
        protected override string GetDisplayText() => isPassword ? new string('•', text.Length) : text;

        /// <summary>
        /// Read from the real text, not from the masked display.
        /// </summary>
        public string SelectedText => text.Substring(cursor.SelectionStart, cursor.SelectionLength);

        public void SelectAll()
        {
            cursor.SelectAll(text.Length);
            Invalidate();
        }

        public override void FocusGained()
        {
            base.FocusGained();
            // A fresh focus starts the caret in the visible half of its blink.
            blinkStart = Environment.TickCount64;
            Invalidate();
        }

        public override void FocusLost()
        {
            base.FocusLost();
            // Collapses the cursor before OnFocusLost is raised, so listeners see it already
            // collapsed.
            cursor.CollapseToPosition();
            Invalidate();
            OnFocusLost?.Invoke(this);
        }

        #region Editing

        /// <summary>Replaces the selection by the text, filtered by OnAcceptChar and cut to MaxLength.</summary>
        public void InsertText(string value)
        {
            // Read-only inputs ignore every edit, including the deletes and cuts that route
            // through here.
            if (IsReadOnly || value == null) return;
            var sb = new System.Text.StringBuilder();
            foreach (char ch in value)
            {
                // Carriage returns are always dropped, so pasted CRLF text becomes plain newlines.
                // Newlines survive only in multi-line mode, and other control characters never do.
                if (ch == '\r') continue;
                if (ch == '\n' && !isMultiline) continue;
                if (ch != '\n' && char.IsControl(ch)) continue;
                // Each listener sees the text as it was before this insert, without the characters
                // accepted earlier in the same call.
                var args = new uiAcceptCharEventArgs(ch, text);
                OnAcceptChar?.Invoke(this, args);
                if (args.Accept) sb.Append(ch);
            }
            string insert = sb.ToString();
            int start = cursor.SelectionStart;
            // Removing the selection first lets the length check count replaced characters as
            // freed. Example: MaxLength 5, text "abcd" with the caret at the end and no selection;
            // inserting "xyz" gives a rest length of 4, so only "x" is kept.
            string rest = text.Remove(start, cursor.SelectionLength);
            if (MaxLength > 0 && rest.Length + insert.Length > MaxLength)
                insert = insert.Substring(0, Math.Max(0, MaxLength - rest.Length));
            // An empty insert with a selection still goes on and deletes the selection, which is
            // how cut and Backspace over a selection work.
            if (insert.Length == 0 && cursor.SelectionLength == 0) return;
            // Going through the Text setter validates the cursor before it is moved to just after
            // the inserted text.
            Text = rest.Insert(start, insert);
            cursor.MoveTo(start + insert.Length, false, text.Length);
            blinkStart = Environment.TickCount64;
        }

        /// <summary>
        /// Deletes the selection if there is one. Otherwise it removes one character: with offset
        /// -1 (Backspace) the one before the caret, with offset 1 (Delete) the one after.
        /// </summary>
        private void DeleteSelectionOr(int offset)
        {
            if (IsReadOnly) return;
            if (cursor.HasSelection)
            {
                InsertText("");
                return;
            }
            int pos = cursor.Position;
            int from = offset < 0 ? pos + offset : pos;
            // Example: Backspace at position 0 gives from = -1, and Delete at the end gives from +
            // 1 > length; both do nothing.
            if (from < 0 || from + Math.Abs(offset) > text.Length) return;
            Text = text.Remove(from, Math.Abs(offset));
            cursor.MoveTo(from, false, text.Length);
        }

        /// <summary>
        /// Searching from pos - 1 keeps a caret that sits just before a newline on its own line.
        /// For "ab\ncd", pos 2 finds no newline and returns 0, while pos 4 finds index 2 and
        /// returns 3.
        /// </summary>
        private int LineStart(int pos) { int i = text.LastIndexOf('\n', Math.Max(0, pos - 1)); return pos == 0 || i < 0 ? 0 : i + 1; }
        /// <summary>
        /// Returns the index of the next newline at or after pos, or the text length on the last
        /// line; for "ab\ncd", pos 0 gives 2.
        /// </summary>
        private int LineEnd(int pos) { int i = text.IndexOf('\n', pos); return i < 0 ? text.Length : i; }

        public override void KeyPress(uiKeyInfo keyInfo, EventParams prms)
        {
            // Without focus the key is left to the base control untouched.
            if (!IsFocused)
            {
                base.KeyPress(keyInfo, prms);
                return;
            }
            bool shift = keyInfo.IsShift;
            // Any key while focused restarts the blink, so the caret stays visible during typing.
            blinkStart = Environment.TickCount64;

            // Escape and single-line Enter are consumed before anything else, so Enter never
            // inserts a newline in single-line mode.
            if (keyInfo.IsEscape) { prms.Handled = true; OnEscape?.Invoke(this); return; }
            if (keyInfo.IsEnter && !isMultiline) { prms.Handled = true; OnEnter?.Invoke(this); return; }

            // Only A, C and X are taken as shortcuts. Other Ctrl keys fall through, so Ctrl+Home
            // and Ctrl+End jump to the ends of the whole text.
            if (keyInfo.IsCtrl)
            {
                switch (keyInfo.KeyCode)
                {
                    case uiKeys.A: SelectAll(); prms.Handled = true; return;
                    case uiKeys.C:
                        // Copy and cut are refused for passwords, so the real text never reaches
                        // the clipboard; the key is still marked handled.
                        if (cursor.HasSelection && !isPassword) bbApp.Media.ClipboardSetText(SelectedText);
                        prms.Handled = true; return;
                    case uiKeys.X:
                        if (cursor.HasSelection && !isPassword && !IsReadOnly) { bbApp.Media.ClipboardSetText(SelectedText); InsertText(""); }
                        prms.Handled = true; return;
                }
            }

            switch (keyInfo.KeyCode)
            {
                case uiKeys.Left: cursor.Move(-1, shift, text.Length); break;
                case uiKeys.Right: cursor.Move(1, shift, text.Length); break;
                // In multi-line mode Home and End stay on the caret's line unless Ctrl is held.
                // Shift extends the selection in every case.
                case uiKeys.Home: cursor.MoveTo(isMultiline && !keyInfo.IsCtrl ? LineStart(cursor.Position) : 0, shift, text.Length); break;
                case uiKeys.End: cursor.MoveTo(isMultiline && !keyInfo.IsCtrl ? LineEnd(cursor.Position) : text.Length, shift, text.Length); break;
                case uiKeys.Backspace: DeleteSelectionOr(-1); break;
                case uiKeys.Delete: DeleteSelectionOr(1); break;
                // Tab is passed on, left unhandled here, and triggers no repaint.
                case uiKeys.Tab: base.KeyPress(keyInfo, prms); return;
                default:
                    // An Enter that reaches this point means multi-line mode, since single-line
                    // Enter returned above.
                    if (keyInfo.IsEnter || ((keyInfo.Key == '\r' || keyInfo.Key == '\n') && isMultiline))
                        InsertText("\n");
                    else if (keyInfo.ValidCharacter && !keyInfo.IsCtrl && !char.IsControl(keyInfo.Key))
                        InsertText(keyInfo.Key.ToString());
                    else
                    {
                        // Anything else is left to the base control and not marked handled.
                        base.KeyPress(keyInfo, prms);
                        return;
                    }
                    break;
            }
            // Every key that reaches here is consumed and repainted.
            prms.Handled = true;
            Invalidate();
        }

        public override void OnPaste(string text)
        {
            // Paste goes through the same filtering and length limit as typing.
            InsertText(text);
            Invalidate();
        }

        public override void Touch(uiEvent_Touch evt, ref bool handled)
        {
            base.Touch(evt, ref handled);
            // Maps the touch point to a text index and collapses the cursor there, ending any
            // selection.
            var font = Font.FontReference.NativeFont;
            int index = GetTextIndexAtPoint(font, evt.Point, GetTextRect());
            cursor.MoveTo(index, false, text.Length);
            blinkStart = Environment.TickCount64;
            handled = true;
            Invalidate();
        }

        public override void Move(uiEvent_Move evt, ref bool handled)
        {
            base.Move(evt, ref handled);
            // Plain pointer movement (CursorMove) and moves on an unfocused input are ignored.
            // Otherwise the drag extends the selection from its anchor to the index under the
            // pointer.
            if (evt.Source == uiTouchSource.CursorMove || !IsFocused) return;
            var font = Font.FontReference.NativeFont;
            int index = GetTextIndexAtPoint(font, MapScreenToLocal(evt.EndPosition), GetTextRect());
            cursor.MoveTo(index, true, text.Length);
            handled = true;
            Invalidate();
        }

        #endregion

        #region Paint

        protected override void PaintBackground(SKCanvas c)
        {
            base.PaintBackground(c);
            if (IsReadOnly)
            {
                // The read-only fill is drawn over the base background.
                using var p = new SKPaint { Color = ColorReadOnlyBackground, IsAntialias = true };
                c.DrawRect(GetClientRect(), p);
            }
        }

        protected override void PaintBorder(SKCanvas c)
        {
            base.PaintBorder(c);
            if (!isValid)
            {
                // A 2 px stroke on a rect inset by 1 px covers 0 to 2 px in from each edge, so the
                // line stays inside the client rect.
                using var p = new SKPaint { Color = Theme.Color_Invalid, IsStroke = true, StrokeWidth = 2, IsAntialias = true };
                var r = GetClientRect();
                r.Inflate(-1, -1);
                c.DrawRect(r, p);
            }
        }

        protected override void PaintTextLines(SKCanvas c, uiFont font, SKPaint paint, SKRect targetRect, float textY)
        {
            var saved = ColorForeground;
            // The read-only colour is swapped in only for the base text draw and restored right
            // after, so the stored foreground stays unchanged.
            if (IsReadOnly) ColorForeground = ColorReadOnlyForeground;
            base.PaintTextLines(c, font, paint, targetRect, textY);
            ColorForeground = saved;

            // Selection and caret are drawn only while focused. Lines must not be empty, because
            // the caret code indexes into them.
            if (!IsFocused || lines.Length == 0) return;
            var nf = font.NativeFont;
            // Ascent is negative in Skia, so this is the top of the first line; line i spans top +
            // i*LineHeight to top + (i+1)*LineHeight.
            float top = textY + nf.Metrics.Ascent;

            if (cursor.HasSelection)
            {
                using var sel = new SKPaint { Color = ColorSelection.WithAlpha(96), IsAntialias = true };
                for (int i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];
                    // Clips the selection to this line in line-local indices. Example: a selection
                    // from 3 to 8 on a line starting at 5 with 4 characters gives a = 0 and b = 3.
                    // Lines outside the selection give b <= a and are skipped.
                    int a = Math.Max(cursor.SelectionStart, line.StartIndex) - line.StartIndex;
                    int b = Math.Min(cursor.SelectionEnd, line.StartIndex + line.Text.Length) - line.StartIndex;
                    if (b <= a) continue;
                    float x0 = targetRect.Left + line.PaintXOffset + line.GetIndexPosition(a, nf);
                    float x1 = targetRect.Left + line.PaintXOffset + line.GetIndexPosition(b, nf);
                    c.DrawRect(new SKRect(x0, top + i * LineHeight, x1, top + (i + 1) * LineHeight), sel);
                }
            }

            // The caret blinks: half a second on, half a second off.
            if (!IsReadOnly && ((Environment.TickCount64 - blinkStart) / 500) % 2 == 0)
            {
                // Finds the caret's line and turns its text index into a line-local one for the x
                // position.
                int li = GetLineIndexForPosition(cursor.Position);
                var line = lines[li];
                float x = targetRect.Left + line.PaintXOffset + line.GetIndexPosition(cursor.Position - line.StartIndex, nf);
                using var caret = new SKPaint { Color = ColorCursor, StrokeWidth = 1.5f, IsAntialias = true };
                c.DrawLine(x, top + li * LineHeight, x, top + (li + 1) * LineHeight, caret);
            }
            // Asks for another repaint with the 500 ms blink period, so the caret keeps toggling
            // while the input is focused.
            Invalidate(500);
        }

        #endregion
    }
}
