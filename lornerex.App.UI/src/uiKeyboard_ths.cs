/*
 * Draws an on-screen keyboard along the bottom of a canvas and turns touches on it into key
 * presses sent to uiEngine.Input. It registers itself as an input listener when built, and it
 * handles touches only while IsOpened is true. A press selects the layout button under the finger
 * and opens a popup of its value and alternates; moves drag a virtual cursor that starts in the
 * popup's first cell; release runs the popup button under that cursor. Paint records the
 * keyboard's screen rectangle and every hit test reuses it, so touches are matched against the
 * area of the latest paint.
 */
using lornerex.App.Calc;
using SkiaSharp;
using System;

namespace lornerex.App.UI
{
    public class uiKeyboard_ths : uiAppInputListener_ths
    {
        /// <summary>
        /// Opening a closed keyboard resets it to the "main" group. Setting it while already open,
        /// or closing it, keeps the current group.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                lock (lockObj) return isOpened;
            }
            set
            {
                lock (lockObj)
                {
                    if (isOpened == false & value == true)
                    {
                        layout.SetGroup("main");
                    }

                    isOpened = value;
                }
            }
        }
        /// <summary>
        /// Its Size is overwritten before each text draw, so a size set by a caller does not last.
        /// </summary>
        public uiFont Font = new uiFont();

        readonly object lockObj = new object();

        bool isOpened;

        readonly uiKeyboardLayout_ths layout = uiKeyboardLayout_ths.Default_CZ();
        /// <summary>
        /// Replaced on every Paint; this starting value serves only hit tests that come before the
        /// first paint.
        /// </summary>
        SKRect screenRect = new SKRect(0f, 0f, 100f, 100f);
        /// <summary>
        /// Popup buttons for the current press, in grid cells like the layout buttons but with
        /// negative rows. Null when no press is in progress.
        /// </summary>
        uiKeyboardLayoutButton[] contextButtons = null;

        /// <summary>
        /// The last pressed key. It is kept after release with IsReleased set, so it stays
        /// highlighted until the next press.
        /// </summary>
        ButtonState selected = null;

        /// <summary>
        /// shift lasts for one typed value or command. capsLock persists until caps toggles it or
        /// shift clears it.
        /// </summary>
        bool shift = false;
        bool capsLock = false;

        /// <summary>
        /// Finger position at the press. Its offset to later positions moves relativeCursor away
        /// from relativeCursorStart, the centre of the first popup cell.
        /// </summary>
        SKPoint cursorStart;
        SKPoint relativeCursorStart;
        SKPoint relativeCursor;

        public uiKeyboard_ths()
        {
            // Registers for engine input at construction, so every instance receives touches from
            // then on.
            uiEngine.Input.Listeners.Listen(this);
        }


        /// <summary>
        /// Vibrates, then splits Value into caption, command and argument; "Numeric:layout:123"
        /// gives command "layout" and argument "123", and a lone ":" is typed as a character.
        /// Without a command, the full Value is sent as typed text and shift is cleared. Popup
        /// buttons already hold the shifted string in Value when shift or caps was on, so no case
        /// change happens here.
        /// </summary>
        private void ExecuteButton(uiKeyboardLayoutButton button)
        {
            bbApp.Media.Vibrate(100);
            lock (lockObj)
            {
                string value = button.Value;
                string command = null;
                string commandArg = null;

                if (value == null) return;

                if (value != ":")
                {
                    var parts = value.Split(':');
                    value = parts[0];
                    if (parts.Length >= 2)
                        command = parts[1];

                    if (parts.Length >= 3)
                        commandArg = parts[2];
                }

                if (command != null)
                {
                    if (command == "close")
                    {
                        isOpened = false;
                        return;
                    }

                    // Shift while caps is on turns both off; otherwise it toggles shift and clears
                    // caps. Caps toggles caps and clears shift.
                    if (command == "shift")
                    {
                        if (capsLock) // turn off caps
                        {
                            shift = false;
                            capsLock = false;
                            return;
                        }

                        shift = !shift;
                        capsLock = false;
                        return;
                    }
                    if (command == "caps")
                    {
                        capsLock = !capsLock;
                        shift = false;
                        return;
                    }
                    else shift = false;

                    // Any other command uses up a pending shift. "layout" switches the group and
                    // the other commands send special keys, each string checked separately; an
                    // unknown command does nothing beyond clearing shift.
                    if (command == "layout")
                    {
                        layout.SetGroup(commandArg);
                    }

                    if (command == "bck") uiEngine.Input.KeyPress(uiKeys.Backspace);
                    if (command == "del") uiEngine.Input.KeyPress(uiKeys.Delete);
                    if (command == "space") uiEngine.Input.KeyPress(" ");
                    if (command == "enter") uiEngine.Input.KeyPress(uiKeys.Enter);

                    if (command == "left") uiEngine.Input.KeyPress(uiKeys.Left);
                    if (command == "right") uiEngine.Input.KeyPress(uiKeys.Right);
                    if (command == "up") uiEngine.Input.KeyPress(uiKeys.Up);
                    if (command == "down") uiEngine.Input.KeyPress(uiKeys.Down);

                    return;
                }

                shift = false;

                if (button.Value != null) uiEngine.Input.KeyPress(button.Value);
            }
        }

        /// <summary>
        /// While open, the keyboard is half as high as it is wide, so 400 wide gives 200 high; when
        /// closed it takes no room.
        /// </summary>
        internal float GetHeight(float width)
        {
            if (IsOpened == false) return 0;

            return width / 2f;
        }
        /// <summary>
        /// Maps grid cells to pixels. With screenRect 400 by 200 and a 20 by 8 grid, each cell is
        /// 20 by 25, so a 2 by 2 key at (4, 0) covers x 80 to 120 and the top edge down to top +
        /// 50. A popup cell at row -2 starts 50 pixels above the keyboard's top.
        /// </summary>
        private SKRect GetButtonRect(uiKeyboardLayoutButton but)
        {
            lock (lockObj)
            {
                var one_width = screenRect.Width / layout.Cols;
                var one_height = screenRect.Height / layout.Rows;

                var x = (one_width * but.X) + screenRect.Left;
                var y = (one_height * but.Y) + screenRect.Top;

                return new SKRect(x, y, x + one_width * but.Width, y + one_height * but.Height);
            }
        }
        /// <summary>
        /// Scans the current group in the order buttons were added and returns the first button
        /// whose rectangle holds the point, or null.
        /// </summary>
        private uiKeyboardLayoutButton GetButton(SKPoint location)
        {
            lock (lockObj)
            {
                var i = 0;
                var but = layout.GetButton(i++);
                while (but != null)
                {
                    if (GetButtonRect(but).Contains(location))
                    {
                        return but;
                    }

                    but = layout.GetButton(i++);
                }
            }

            return null;
        }
        /// <summary>
        /// The same hit test over the popup buttons; callers pass the virtual cursor here, not the
        /// finger position.
        /// </summary>
        private uiKeyboardLayoutButton GetContextButton(SKPoint location)
        {
            lock (lockObj)
            {
                if (contextButtons != null)
                {
                    foreach (var but in contextButtons)
                    {
                        if (GetButtonRect(but).Contains(location))
                        {
                            return but;
                        }
                    }
                }
            }
            return null;
        }
        #region Painting

        private void PaintContextButton(SKCanvas c, SKPaint p, uiKeyboardLayoutButton but)
        {
            // Null-valued popup cells are gaps and are not drawn. The cell under the virtual
            // cursor is drawn in a darker orange.
            if (but.Value == null) return;

            var range = GetButtonRect(but);
            range.Inflate(-1f, -1f);

            p.Color = SKColors.Orange;
            if (range.Contains(relativeCursor)) p.Color = SKColors.OrangeRed;
            c.DrawRect(range, p);

            var caption = but.Caption;
            if (caption != null)
            {
                p.IsStroke = false;
                p.Color = SKColors.Black;
                Font.Size = range.Height / 2;
                if (caption.Length > 1) Font.Size = range.Height / 4;

                c.DrawText(caption, range.Left + (range.Width / 2.5f), range.Top + (range.Height / 1.5f), Font.NativeFont, p);
            }
        }
        /// <summary>
        /// Keys are drawn faint grey, the pressed key solid green, and a released key
        /// half-transparent green. With shift or caps, the caption and top hint switch to the shift
        /// strings, while the bottom hint stays the unshifted one.
        /// </summary>
        private void PaintButton(SKCanvas c, SKPaint p, uiKeyboardLayoutButton but)
        {
            var range = GetButtonRect(but);
            range.Inflate(-1f, -1f);

            p.Color = SKColors.Gray.WithAlpha(32);
            if (selected != null && selected.Button == but)
            {
                if(selected.IsReleased == true)
                {
                    p.Color = SKColors.Green.WithAlpha(128);
                }
                else p.Color = SKColors.Green;
            }
            c.DrawRect(range, p);

            var caption = but.Caption;
            var topHint = but.ValueTopHint;
            var botHint = but.ValueBotHint;

            if (shift || capsLock)
            {
                caption = but.ShiftCaption;
                topHint = but.ShiftValueTopHint;
            }

            if (caption != null)
            {
                p.IsStroke = false;
                p.Color = SKColors.Black;
                // Single-character captions use half the key height, and longer captions such as
                // "Enter" use a quarter.
                Font.Size = range.Height / 2;
                if (caption.Length > 1) Font.Size = range.Height / 4;

                c.DrawText(caption, range.Left + (range.Width / 2.5f), range.Top + (range.Height / 1.5f), Font.NativeFont, p);
            }

            if (topHint != null)
            {
                p.IsStroke = false;
                p.Color = SKColors.Black;
                Font.Size = range.Height / 4;

                c.DrawText(topHint, range.Left + range.Width / 1.25f, range.Top + range.Height / 3, Font.NativeFont, p);
            }

            if (botHint != null)
            {
                p.IsStroke = false;
                p.Color = SKColors.Blue;
                Font.Size = range.Height / 4;

                c.DrawText(botHint, range.Left + range.Width / 1.25f, range.Top + range.Height / 1.25f, Font.NativeFont, p);
            }
        }

        /// <summary>
        /// Recomputes screenRect from the canvas clip so the keyboard sits flush with the bottom
        /// edge, then draws the current group's keys with any popup on top of them.
        /// </summary>
        internal void Paint(SKCanvas c)
        {
            lock (lockObj)
            {
                if (IsOpened == false) return;

                var clipBounds = (SKRect)c.DeviceClipBounds;
                screenRect = new SKRect(
                        0,
                        clipBounds.Height - GetHeight(clipBounds.Width),
                        clipBounds.Width,
                        clipBounds.Height);

                using (var p = new SKPaint())
                {
                    var i = 0;
                    var but = layout.GetButton(i++);
                    while (but != null)
                    {
                        PaintButton(c, p, but);

                        but = layout.GetButton(i++);
                    }

                    if(contextButtons != null)
                    {
                        foreach(var cont in contextButtons)
                        {
                            PaintContextButton(c, p, cont);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// A hit on a key selects it, builds its popup (shifted if shift or caps is on) and puts
        /// the virtual cursor at the centre of the first popup cell, which holds the key's own
        /// value or, under shift, its shift value when one is set. A press outside every key clears
        /// the selection and leaves the popup as it was.
        /// </summary>
        public void OnMouseDown(long touchID, SKPoint location)
        {
            lock(lockObj)
            {
                var clicked = GetButton(location);
                if (clicked != null)
                {
                    selected = new ButtonState(touchID, clicked);

                    contextButtons = layout.GetContextButtons(clicked, shift || capsLock);
                    cursorStart = location;

                    cursorStart = location;
                    if (contextButtons != null && contextButtons.Length > 0)
                    {
                        var range = GetButtonRect(contextButtons[0]);

                        relativeCursorStart = new SKPoint(range.MidX, range.MidY);
                        relativeCursor = relativeCursorStart;
                    }
                }
                else //click out
                {
                    selected = null;
                }
            }
        }
        /// <summary>
        /// The virtual cursor follows the finger's offset from the press point pixel for pixel, so
        /// dragging by one cell's height or width moves it into the neighbouring popup cell.
        /// </summary>
        public void OnMouseMove(SKPoint location)
        {
            lock (lockObj)
            {
                var rel_x = location.X - cursorStart.X;
                var rel_y = location.Y - cursorStart.Y;

                relativeCursor = new SKPoint(relativeCursorStart.X + rel_x, relativeCursorStart.Y + rel_y);
            }
        }
        /// <summary>
        /// Runs the popup button under the virtual cursor: a release without movement runs the
        /// first popup button, and a drag picks another one. Releasing over a gap or outside the
        /// popup does nothing. The popup is then discarded and the selected key is marked as
        /// released.
        /// </summary>
        public void OnMouseUp()
        {
            lock (lockObj)
            {
                if(contextButtons != null)
                {
                    var button = GetContextButton(relativeCursor);
                    if(button != null)
                    {
                        ExecuteButton(button);
                    }
                }
                else if(selected != null)
                {
                    if(selected.Button != null) ExecuteButton(selected.Button);
                }

                if(selected != null) selected.IsReleased = true;
                contextButtons = null;
            }
        }

        #region uiAppInputListener_ths
        /// <summary>
        /// Key presses and scroll events that reach this listener are ignored.
        /// </summary>
        public void KeyPress_ths(uiKeyInfo keyInfo)
        {
        }
        public void Scroll_ths(int delta)
        {
        }
        public void Touch_ths(long touchID, uiTouchAction action, uiTouchSource source, SKPoint location, long msTime)
        {
            // Touches are ignored while the keyboard is closed; otherwise each action maps to one
            // handler.
            if (IsOpened == false) return;

            if(action == uiTouchAction.Pressed) this.OnMouseDown(touchID, location);
            
            if(action == uiTouchAction.Moved) this.OnMouseMove(location);

            if(action == uiTouchAction.Released) this.OnMouseUp();
        }
        #endregion

        /// <summary>
        /// Records which touch pressed which key and whether it has been released, which
        /// PaintButton uses for the highlight.
        /// </summary>
        private class ButtonState
        {
            internal long TouchID { get; }
            internal bool IsReleased { get; set; }
            internal uiKeyboardLayoutButton Button { get; }
            internal ButtonState(long touchID, uiKeyboardLayoutButton button)
            {
                this.TouchID = touchID;
                this.Button = button;
            }
        }
    }
}
