/*
 * Models a text input's caret and selection, a cancellable per-character acceptance check, and a
 * fluent builder for configuring a uiTextInput. uiTextCursor keeps two indices, a caret and an
 * anchor, and derives the selection from them; each move clamps both indices into the current text
 * length. uiTextInputSetup wraps one input, writes one property per call and returns itself so
 * calls can be chained. The chain then converts back to the wrapped input.
 */
using SkiaSharp;

namespace lornerex.App.UI
{
    /// <summary>
    /// Carries a candidate character and the text it would join. Accept starts as true, so a
    /// receiver has to set it to false to reject the character.
    /// </summary>
    public class uiAcceptCharEventArgs
    {
        public char Key { get; }
        public string CurrentText { get; }
        public bool Accept { get; set; } = true;

        public uiAcceptCharEventArgs(char key, string currentText)
        {
            Key = key;
            CurrentText = currentText;
        }
    }

    /// <summary>
    /// The selection is the range between Position and Anchor in either direction. For example,
    /// Position 2 and Anchor 7 give SelectionStart 2, SelectionEnd 7 and SelectionLength 5. When
    /// the two are equal, HasSelection is false.
    /// </summary>
    internal class uiTextCursor
    {
        public int Position { get; private set; }
        public int SelectionAnchor { get; private set; }

        public int SelectionStart => Math.Min(Position, SelectionAnchor);
        public int SelectionEnd => Math.Max(Position, SelectionAnchor);
        public int SelectionLength => SelectionEnd - SelectionStart;
        public bool HasSelection => SelectionLength > 0;

        /// <summary>
        /// Clamps both indices into 0..maxLength, so with maxLength 4 a Position of 9 becomes 4.
        /// The lower bound of zero catches negative offsets from Move.
        /// </summary>
        public void Validate(int maxLength)
        {
            Position = Math.Clamp(Position, 0, maxLength);
            SelectionAnchor = Math.Clamp(SelectionAnchor, 0, maxLength);
        }

        public void Reset()
        {
            Position = 0;
            SelectionAnchor = 0;
        }

        /// <summary>
        /// Puts the anchor at the start and the caret at the end. A later extending move therefore
        /// grows or shrinks the selection from the end. Unlike the move methods, it does not clamp.
        /// </summary>
        public void SelectAll(int textLength)
        {
            SelectionAnchor = 0;
            Position = textLength;
        }

        /// <summary>
        /// Without extendSelection, the anchor copies the caret and the selection collapses.
        /// Validate runs afterwards, so an out-of-range target is clamped, and the copied anchor is
        /// clamped with it.
        /// </summary>
        public void MoveTo(int position, bool extendSelection, int maxLength)
        {
            Position = position;
            if (!extendSelection)
                SelectionAnchor = Position;
            Validate(maxLength);
        }

        /// <summary>
        /// Relative version of MoveTo. For example, Position 3 with offset -5 and maxLength 10
        /// gives -2. With no extension, the anchor also becomes -2, and Validate clamps both to 0.
        /// </summary>
        public void Move(int offset, bool extendSelection, int maxLength)
        {
            Position += offset;
            if (!extendSelection)
                SelectionAnchor = Position;
            Validate(maxLength);
        }

        public void CollapseToPosition()
        {
            SelectionAnchor = Position;
        }
    }
}

namespace lornerex.App.UI
{
    /// <summary>
    /// Each method assigns one property of the wrapped input and returns this. The implicit
    /// operator lets the finished chain be assigned straight to a uiTextInput.
    /// </summary>
    public class uiTextInputSetup : uiObjectSetupBase<uiTextInputSetup>
    {
        private uiTextInput input;

        public uiTextInputSetup(uiTextInput input) : base(input)
        {
            this.input = input;
        }

        public static implicit operator uiTextInput(uiTextInputSetup s) => s.input;

        public uiTextInputSetup Value(string value)
        {
            input.Text = value;
            return this;
        }

        public uiTextInputSetup Hint(string hint)
        {
            input.TextHint = hint;
            return this;
        }

        public uiTextInputSetup Hint(lornerex.App.Localization.bbLoc loc)
        {
            // Instead of setting the hint once, this registers a callback through LocBind, and the
            // callback writes each string it receives into TextHint.
            input.LocBind(loc, s => input.TextHint = s);
            return this;
        }

        public uiTextInputSetup Password(bool password = true)
        {
            input.IsPassword = password;
            return this;
        }

        public uiTextInputSetup Multiline(bool multiline = true)
        {
            input.IsMultiline = multiline;
            return this;
        }

        public uiTextInputSetup Wrap(bool wrap = true)
        {
            input.IsWrap = wrap;
            return this;
        }

        public uiTextInputSetup ReadOnly(bool readOnly = true)
        {
            input.IsReadOnly = readOnly;
            return this;
        }

        public uiTextInputSetup MaxLength(int length)
        {
            input.MaxLength = length;
            return this;
        }

        public uiTextInputSetup ContentAlignH(uiTextAlign align)
        {
            input.ContentHAlign = align;
            return this;
        }

        public uiTextInputSetup ContentAlignV(uiTextAlign align)
        {
            input.ContentVAlign = align;
            return this;
        }

        #region Colors

        public uiTextInputSetup ColorForeground(SKColor color)
        {
            input.ColorForeground = color;
            return this;
        }

        public uiTextInputSetup ColorForeground(string color)
        {
            // The string overloads convert through the input's own ParseColor before assigning.
            input.ColorForeground = input.ParseColor(color);
            return this;
        }

        public uiTextInputSetup ColorHint(SKColor color)
        {
            input.ColorHint = color;
            return this;
        }

        public uiTextInputSetup ColorHint(string color)
        {
            input.ColorHint = input.ParseColor(color);
            return this;
        }

        public uiTextInputSetup ColorSelection(SKColor color)
        {
            input.ColorSelection = color;
            return this;
        }

        public uiTextInputSetup ColorSelection(string color)
        {
            input.ColorSelection = input.ParseColor(color);
            return this;
        }

        public uiTextInputSetup ColorCursor(SKColor color)
        {
            input.ColorCursor = color;
            return this;
        }

        public uiTextInputSetup ColorCursor(string color)
        {
            input.ColorCursor = input.ParseColor(color);
            return this;
        }

        public uiTextInputSetup ColorReadOnlyForeground(SKColor color)
        {
            input.ColorReadOnlyForeground = color;
            return this;
        }

        public uiTextInputSetup ColorReadOnlyBackground(SKColor color)
        {
            input.ColorReadOnlyBackground = color;
            return this;
        }

        #endregion

        #region Font

        public uiTextInputSetup FontSize(float size)
        {
            // Changes the existing Font object in place rather than replacing it.
            input.Font.Size = size;
            return this;
        }

        public uiTextInputSetup FontSize(string size)
        {
            // The string form converts through the input's ParseValue before setting the size.
            input.Font.Size = input.ParseValue(size);
            return this;
        }

        public uiTextInputSetup FontFamily(string family)
        {
            input.Font.FamilyName = family;
            return this;
        }

        public uiTextInputSetup FontStyle(uiFontStyle style)
        {
            input.Font.Style = style;
            return this;
        }

        public uiTextInputSetup LineHeight(float coef)
        {
            input.LineHeightCoef = coef;
            return this;
        }

        #endregion
    }
}
