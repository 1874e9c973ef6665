/*
 * Holds a keyboard layout as named groups of buttons placed on a cell grid, with one group current
 * at a time. A builder such as Default_CZ calls SetGrid, then SetGroup, SetCursor and the
 * AddButton overloads. Buttons added without a position go to a cursor that moves right past each
 * new button. Readers fetch the current group's buttons by index through GetButton, and
 * GetContextButtons lays out a popup of a key's value and alternates through the nested
 * ContextManager. Grid, cursor and group state is read and written under one lock object.
 */
using lornerex.App.Calc;
using System;
using System.Collections.Generic;

namespace lornerex.App.UI
{
    internal class uiKeyboardLayout_ths
    {
        public int Cols
        {
            get
            {
                lock (lockObj) return cols;
            }
        }
        public int Rows
        {
            get
            {
                lock (lockObj) return rows;
            }
        }

        readonly object lockObj = new object();

        /// <summary>
        /// Grid size in cells. These defaults hold only until SetGrid, which Default_CZ calls with
        /// 20 by 8; the keyboard's drawing code divides its area into this many cells.
        /// </summary>
        int cols = 22, rows = 10;
        /// <summary>
        /// Size in cells given to buttons added by the AddButton overload that takes neither
        /// position nor size.
        /// </summary>
        int defaultWidth = 2, defaultHeight = 2;

        /// <summary>
        /// Insertion point for AddButton calls without a position. AddButton advances only cursorX,
        /// so only SetCursor moves to a new row.
        /// </summary>
        int cursorX = 0, cursorY = 0;

        /// <summary>
        /// Every group ever named through SetGroup, kept so that switching back reuses the same
        /// button list; buttons points at the current one. The initial "unk" group is not in this
        /// list, so once another group is selected, SetGroup cannot return to it.
        /// </summary>
        readonly List<uiKeyboardButtons> groups = new List<uiKeyboardButtons>();
        uiKeyboardButtons buttons = new uiKeyboardButtons("unk");

        /// <summary>
        /// Returns the current group's button at index, or null once index reaches the count.
        /// Callers start at 0 and treat null as the end of their loop.
        /// </summary>
        public uiKeyboardLayoutButton GetButton(int index)
        {
            lock (lockObj)
            {
                if (index >= buttons.Items.Count) return null;

                return buttons.Items[index];
            }
        }
        /// <summary>
        /// Builds popup buttons for a pressed key. Without shift it adds the key's value and then
        /// each alternate; with shift it adds the shift value when one is set and then the shift
        /// alternates. Each string takes one cell of the key's size, including null entries in the
        /// alternate arrays, which leave a visible gap because the popup painter skips buttons
        /// whose Value is null. The shifted string is stored as the popup button's Value, so code
        /// that runs a popup button needs only Value.
        /// </summary>
        public uiKeyboardLayoutButton[] GetContextButtons(uiKeyboardLayoutButton originalButton, bool shift)
        {
            // The popup grid is aligned to the key's column and spans from 0 to Cols. It covers
            // the two key heights above row 0, which are negative rows drawn above the keyboard's
            // top edge whatever row the key is on. Its reference point is (key X, 0), the top edge
            // straight above the key.
            var manager = new ContextManager(originalButton.X, 0, originalButton.Width, originalButton.Height, 0, Cols, -2*originalButton.Height);


            if (shift == false)
            {
                manager.AddButton(originalButton.Value);
                if (originalButton.ValueAlt != null)
                {
                    foreach (var alt in originalButton.ValueAlt)
                    {
                        manager.AddButton(alt);
                    }
                }
            }
            else
            {
                if (originalButton.ShiftValue != null)
                {
                    manager.AddButton(originalButton.ShiftValue);
                }
                if (originalButton.ShiftValueAlt != null)
                {
                    foreach (var alt in originalButton.ShiftValueAlt)
                    {
                        manager.AddButton(alt);
                    }
                }
            }

            return manager.ToArray();
        }

        /// <summary>
        /// Makes the named group current and creates an empty one on first use. A null name changes
        /// nothing, so a "layout" command without an argument keeps the current group.
        /// </summary>
        public void SetGroup(String name)
        {
            lock (lockObj)
            {
                if (name == null) return;

                foreach (var g in groups)
                {
                    if (g.Name == name)
                    {
                        buttons = g;
                        return;
                    }
                }

                var re = new uiKeyboardButtons(name);

                groups.Add(re);
                buttons = re;
            }
        }

        /// <summary>
        /// Sets the grid size and the default button size in cells; buttons already added keep
        /// their cell positions.
        /// </summary>
        public void SetGrid(int cols, int rows, int defaultWidth = 1, int defaultHeight = 1)
        {
            lock (lockObj)
            {
                this.cols = cols;
                this.rows = rows;

                this.defaultWidth = defaultWidth;
                this.defaultHeight = defaultHeight;
            }
        }
        public void SetCursor(int x, int y)
        {
            lock (lockObj)
            {
                cursorX = x;
                cursorY = y;
            }
        }
        /// <summary>
        /// Adds a button to the current group at an explicit cell and moves cursorX to its right
        /// edge, so a following AddButton without a position continues on the same row at cursorY.
        /// In this signature the shift strings come before the alternate arrays, unlike the button
        /// constructor, and the call passes them in the constructor's order.
        /// </summary>
        public void AddButton(int x, int y, int width, int height, string value, string valueTopHint, string valueBotHint, string shiftValue, string shiftValueTopHint, string shiftValueBotHint, string[] valueAlt, string[] shiftValueAlt)
        {
            lock (lockObj)
            {
                var but = new uiKeyboardLayoutButton(x, y, width, height, value, valueTopHint, valueBotHint, valueAlt, shiftValue, shiftValueTopHint, shiftValueBotHint, shiftValueAlt);

                buttons.Items.Add(but);

                cursorX = x + width;
            }
        }
        public void AddButton(int width, int height, string value, string valueTopHint, string valueBotHint, string shiftValue, string shiftValueTopHint, string shiftValueBotHint, string[] valueAlt, string[] shiftValueAlt)
        {
            lock (lockObj)
            {
                // The same thread re-enters the lock here, which a C# lock permits.
                AddButton(this.cursorX, this.cursorY, width, height, value, valueTopHint, valueBotHint, shiftValue, shiftValueTopHint, shiftValueBotHint, valueAlt, shiftValueAlt);
            }
        }
        public void AddButton(string value, string valueTopHint, string valueBotHint, string shiftValue, string shiftValueTopHint, string shiftValueBotHint, string[] valueAlt, string[] shiftValueAlt)
        {
            lock (lockObj)
            {
                // Uses the default size from SetGrid, so consecutive calls fill a row from left to
                // right; with size 2 the keys land at x 0, 2, 4 and so on.
                AddButton(this.defaultWidth, defaultHeight, value, valueTopHint, valueBotHint, shiftValue, shiftValueTopHint, shiftValueBotHint, valueAlt, shiftValueAlt);
            }
        }

        /// <summary>
        /// Builds the Czech layout with three groups: "main" for letters, "123" for digits and
        /// symbols, and "cur" for cursor keys. A value such as "Numeric:layout:123" shows "Numeric"
        /// and, when pressed, switches to group "123", while a plain value such as "q" is typed as
        /// it stands. Alternate arrays fill the popup, and a null entry reserves an empty popup
        /// cell.
        /// </summary>
        public static uiKeyboardLayout_ths Default_CZ()
        {
            var layout = new uiKeyboardLayout_ths();

            // 20 columns by 8 rows with 2 by 2 keys gives four rows of keys; the first row's ten
            // keys fill x 0 to 20.
            layout.SetGrid(20, 8, 2, 2);

            #region Rozložení základní klávesnice

            layout.SetGroup("main");

            layout.SetCursor(0, 0);
            layout.AddButton("q", "1", null, "Q", "1", null, new string[] { null, "1" }, new string[] { null, null, "1" });
            layout.AddButton("w", "2", null, "W", "2", null, new string[] { null, null, "2" }, new string[] { null, null, "2" });
            layout.AddButton("e", "3", null, "E", "3", null, new string[] { "é", "ě", "3" }, new string[] { "É", "Ě", "3" });
            layout.AddButton("r", "4", null, "R", "4", null, new string[] { "ř", null, "4" }, new string[] { "Ř", null, "4" });
            layout.AddButton("t", "5", null, "T", "5", null, new string[] { "ť", null, "5" }, new string[] { "Ť", null, "5" });
            layout.AddButton("y", "6", null, "Y", "6", null, new string[] { "ý", null, "6" }, new string[] { "Ý", null, "6" });
            layout.AddButton("u", "7", null, "U", "7", null, new string[] { "ů", "ú", "7" }, new string[] { "Ů", "Ú", "7" });
            layout.AddButton("i", "8", null, "I", "8", null, new string[] { "í", null, "8" }, new string[] { "Í", null, "8" });
            layout.AddButton("o", "9", null, "O", "9", null, new string[] { "ó", null, "9" }, new string[] { "Ó", null, "9" });
            layout.AddButton("p", "0", "+", "P", "0", "+", new string[] { "+", "0", "-", "*", "/", "=", "#", "%", "|", "~", "^", "@", "$", "&", "\\" }, null);

            // Starting at x 1 shifts the second row by half a key, and its nine keys end at x 19.
            layout.SetCursor(1, 2);
            layout.AddButton("a", null, null, "A", null, null, new string[] { "á" }, new string[] { "Á" });
            layout.AddButton("s", null, null, "S", null, null, new string[] { "š" }, new string[] { "Š" });
            layout.AddButton("d", null, null, "D", null, null, new string[] { "ď" }, new string[] { "Ď" });
            layout.AddButton("f", null, null, "F", null, null, null, null);
            layout.AddButton("g", null, null, "G", null, null, null, null);
            layout.AddButton("h", null, null, "H", null, null, null, null);
            layout.AddButton("j", null, null, "J", null, null, null, null);
            layout.AddButton("k", null, null, "K", null, null, null, null);
            layout.AddButton("l", null, null, "L", null, null, null, null);

            layout.SetCursor(0, 4);
            layout.AddButton("Shift:shift", null, null, "Shift:shift", null, null, new string[] { "Caps:caps" }, null);
            layout.AddButton("z", null, null, "Z", null, null, new string[] { "ž" }, new string[] { "Ž" });
            layout.AddButton("x", null, null, "X", null, null, null, null);
            layout.AddButton("c", null, null, "C", null, null, new string[] { "č" }, new string[] { "Č" });
            layout.AddButton("v", null, null, "V", null, null, null, null);
            layout.AddButton("b", null, null, "B", null, null, null, null);
            layout.AddButton("n", null, null, "N", null, null, new string[] { "ň" }, new string[] { "Ň" });
            layout.AddButton("m", "()", null, "M", "()", null, new string[] { "(", ")", null, "{", "}", "[", "]", "<", ">" }, null);
            layout.AddButton(".", "@", "\"", ".", "@", "\"", new string[] { ",", "@", "?", "!", ":", ";", "\"", "'", "_" }, null);
            layout.AddButton("Back:bck", null, null, "Back:bck", null, null, new string[] { "Del:del" }, null);
            
            // Bottom row: space spans x 4 to 16 and Enter x 16 to 20. The mode key is then placed
            // explicitly at x 0 to 4, because the cursor has already passed it.
            layout.SetCursor(4, 6);
            layout.AddButton(12, 2, "space:space", null, null, "space:space", null, null, null, null);
            layout.AddButton(4, 2, "Enter:enter", "x", null, "Enter:enter", "x", null, new string[] { "Close:close" }, null);
            layout.AddButton(0, 6, 4, 2, "Numeric:layout:123", "cur", null, "Numeric:layout:123", "cur", null, new string[] { "Cursor:layout:cur" }, null);

            #endregion

            #region Rozlozeni cisel a symbolu
            layout.SetGroup("123");

            // Digits form a four-by-four block starting at column 9, and symbols fill columns 0 to
            // 7 on the left.
            layout.SetCursor(9, 0);
            layout.AddButton("7", null, null, "7", null, null, null, null);
            layout.AddButton("8", null, null, "8", null, null, null, null);
            layout.AddButton("9", null, null, "9", null, null, null, null);
            layout.AddButton("/", null, null, "/", null, null, null, null);
            layout.SetCursor(9, 2);
            layout.AddButton("4", null, null, "4", null, null, null, null);
            layout.AddButton("5", null, null, "5", null, null, null, null);
            layout.AddButton("6", null, null, "6", null, null, null, null);
            layout.AddButton("*", null, null, "*", null, null, null, null);
            layout.SetCursor(9, 4);
            layout.AddButton("1", null, null, "1", null, null, null, null);
            layout.AddButton("2", null, null, "2", null, null, null, null);
            layout.AddButton("3", null, null, "3", null, null, null, null);
            layout.AddButton("-", null, null, "-", null, null, null, null);
            layout.SetCursor(9, 6);
            layout.AddButton("0", null, null, "0", null, null, null, null);
            layout.AddButton(".", null, null, ".", null, null, null, null);
            layout.AddButton(",", null, null, ",", null, null, null, null);
            layout.AddButton("+", null, null, "+", null, null, null, null);

            layout.SetCursor(0, 0);
            layout.AddButton("@", null, null, "@", null, null, null, null);
            layout.AddButton("#", null, null, "#", null, null, null, null);
            layout.AddButton("$", null, null, "$", null, null, null, null);
            layout.AddButton("%", null, null, "%", null, null, null, null);
            layout.SetCursor(0, 2);
            layout.AddButton("(", "{", null, "(", "{", null, new string[] { "{", "[", "<" }, null);
            layout.AddButton(")", "}", null, ")", "}", null, new string[] { "}", "]", ">" }, null);
            layout.AddButton("^", null, null, "^", null, null, null, null);
            layout.AddButton("&", null, null, "&", null, null, null, null);
            layout.SetCursor(0, 4);
            layout.AddButton("\\", null, null, "\\", null, null, null, null);
            layout.AddButton("|", null, null, "|", null, null, null, null);
            layout.AddButton(";", null, null, ";", null, null, null, null);
            layout.AddButton("!", null, null, "!", null, null, null, null);
            // Keys 3 wide at column 17 fill the right edge; row 4 stays empty in that column.
            layout.AddButton(17, 0, 3, 2, "Back:bck", null, null, "Back:bck", null, null, null, null);
            layout.AddButton(17, 2, 3, 2, "Del:del", null, null, "Del:del", null, null, null, null);
            layout.AddButton(17, 6, 3, 2, "Enter:enter", "x", null, "Enter:enter", "x", null, new string[] { "Close:close" }, null);

            layout.AddButton(4, 6, 4, 2, "space:space", null, null, "space:space", null, null, null, null);
            layout.AddButton(0, 6, 4, 2, "ABC:layout:main", "cur", null, "ABC:layout:main", "cur", null, new string[] { "Cursor:layout:cur" }, null);

            #endregion

            #region Rozlozeni kurzoru

            // Every key in the cursor group is placed explicitly. Up covers rows 1 to 2 and Down
            // rows 3 to 4, so together they sit between Left and Right, which cover rows 2 to 3.
            layout.SetGroup("cur");

            layout.AddButton(8, 1, 4, 2, "Up:up", null, null, "Up:up", null, null, null, null); 
            layout.AddButton(8, 3, 4, 2, "Down:down", null, null, "Down:down", null, null, null, null);
            layout.AddButton(4, 2, 4, 2, "Left:left", null, null, "Left:left", null, null, null, null);
            layout.AddButton(12, 2, 4, 2, "Right:right", null, null, "Right:right", null, null, null, null);
            
            layout.AddButton(17, 0, 3, 2, "Back:bck", null, null, "Back:bck", null, null, null, null);
            layout.AddButton(17, 2, 3, 2, "Del:del", null, null, "Del:del", null, null, null, null);
            layout.AddButton(16, 6, 4, 2, "Enter:enter", "x", null, "Enter:enter", "x", null, new string[] { "Close:close" }, null);

            layout.AddButton(0, 6, 4, 2, "ABC:layout:main", "num", null, "ABC:layout:main", "num", null, new string[] { "Numeric:layout:123" }, null);
            #endregion

            return layout;
        }

        /// <summary>
        /// Places popup buttons one at a time on a grid of cells the size of the pressed key. For
        /// each one it chooses the free cell with the smallest bbPointVect2D.VectSize value against
        /// the start point. Once no free cell is left, further values are dropped.
        /// </summary>
        class ContextManager
        {
            private List<uiKeyboardLayoutButton> buttons = new List<uiKeyboardLayoutButton>();

            private int startX;
            private int startY;
            private int stepX;
            private int stepY;

            private int minx;
            private int maxx;
            private int miny;
            private int maxy;

            internal ContextManager(int startX, int startY, int stepX, int stepY, int minX, int maxX, int minY)
            {
                this.startX = startX;
                this.startY = startY;
                this.stepX = stepX;
                this.stepY = stepY;

                // Shifting minX by the remainder keeps cell columns aligned with startX. A key at
                // X 4 with width 2 and minX 0 gives minx 0 + 4 % 2 = 0, so columns sit at 0, 2, 4
                // and so on. With startY 0, stepY 2 and minY -4, miny is -4 + 4 % 2 = -4 and maxy
                // is 0, so the rows are y -4 and -2.
                this.minx = minX + ((startX - minX) % stepX);
                this.miny = minY + ((startY - minY) % stepY);
                this.maxx = maxX;
                this.maxy = startY;
            }
            /// <summary>
            /// A cell counts as taken only when a button's top-left corner matches it exactly; this
            /// is enough because every popup button sits on the same aligned grid.
            /// </summary>
            private uiKeyboardLayoutButton FindButton(int x, int y)
            {
                foreach (var b in buttons)
                {
                    if (b.X == x && b.Y == y)
                    {
                        return b;
                    }
                }

                return null;
            }

            /// <summary>
            /// Scans rows from top to bottom and cells from left to right, skipping any cell that
            /// would cross maxx or maxy. The strict less-than keeps the first cell found among
            /// equal VectSize values, so a tie goes to the upper row and then to the left cell.
            /// </summary>
            internal void AddButton(string value)
            {
                int best_x = 0, best_y = 0;
                float best_distance = float.MaxValue;
                for (int y = miny; y < maxy; y += stepY)
                {
                    if (y + stepY > maxy) break;
                    for (int x = minx; x < maxx; x += stepX)
                    {
                        // A key 3 wide at X 17 with Cols 20 gives minx 2 and columns 2, 5 and so
                        // on up to 17; the last of these ends exactly at 20 and is allowed.
                        if (x + stepX > maxx) break;

                        if (FindButton(x, y) == null)
                        {
                            var dist = bbPointVect2D.VectSize((float)x, (float)y, (float)startX, (float)startY);
                            if (dist < best_distance)
                            {
                                best_x = x;
                                best_y = y;
                                best_distance = dist;
                            }
                        }
                    }
                }

                // float.MaxValue survives only when every cell is taken, and in that case the
                // value is not placed.
                if (best_distance != float.MaxValue)
                {
                    var but = new uiKeyboardLayoutButton(best_x, best_y, stepX, stepY, value, null, null, null, null, null, null, null);
                    buttons.Add(but);
                }
            }

            internal uiKeyboardLayoutButton[] ToArray()
            {
                return buttons.ToArray();
            }
        }
    }


}
