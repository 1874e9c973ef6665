/*
 * Lays out child items inside one parent Item by keeping a pen position (Left, Top) in
 * millimetres, relative to the parent's client area, together with style defaults that it applies
 * to the items it creates. Each Write call places an item at the pen through parent.Place and then
 * moves Left sideways by the item's width plus Spacing. In LeftToRight mode the pen moves right;
 * in RightToLeft mode it moves left, and Left is the right edge of the next item. The WriteLine
 * calls move Top down instead and restore Left. Percentage widths are shares of
 * parent.ClientWidth, so the parent's width and margin must be set before writing.
 */
using System;
using SkiaSharp;

namespace lornerex.App.ReporterEngine
{
    public class Cursor
    {
        /// <summary>
        /// Set once in the constructor. Placed items go into this item's Children, and its
        /// ClientWidth is the base for every percentage and alignment anchor.
        /// </summary>
        private Item parent;
        /// <summary>
        /// Only the text Write, WriteSpace and WriteImage read this. In RightToLeft mode Left is
        /// treated as the right edge of the next item.
        /// </summary>
        public CursorDirection Direction { get; set; }
        public MM Left { get; set; } = 0;
        public MM Top { get; set; } = 0;
        /// <summary>
        /// This gap is added after each written item and below the lowest child in NewLine.
        /// Item.AutoHeight also adds it as bottom padding.
        /// </summary>
        public MM Spacing { get; set; } = 0;
        public SKFont? Font { get; set; }
        public SKColor ForeColor { get; set; } = SKColors.Black;
        public SKColor BackColor { get; set; } = SKColors.Transparent;
        public Margin Margin { get; set; } = new Margin();

        public Cursor(Item parent)
        {
            this.parent = parent;
        }
        /// <summary>
        /// Copies style only, not Left or Top, so an item started from another one still begins
        /// writing at 0,0. Margin is copied so that later edits to one cursor's margin do not
        /// change the other.
        /// </summary>
        public void AssignFrom(Cursor other)
        {
            Direction = other.Direction;
            Spacing = other.Spacing;
            ForeColor = other.ForeColor;
            BackColor = other.BackColor;
            Font = other.Font;
            Margin = other.Margin.Copy();
        }
        public void Reset()
        {
            Left = 0; Top = 0;
        }
        /// <summary>
        /// Top is taken from the lowest bottom edge among all children, so the new line also clears
        /// items placed by hand. Example: child bottoms 12 and 30 with Spacing 2 give Top 32. With
        /// left 5 and leftPercent 50 on a client width of 170, Left becomes 5 + 85 = 90. With no
        /// children, Top equals Spacing.
        /// </summary>
        public void NewLine(MM? left = null, MM? addTop = null, float? leftPercent = null)
        {
            MM y = 0;
            foreach (var r in parent.Children)
                if (r.Position.Bottom > y) y = r.Position.Bottom;
            Top = y + Spacing;
            Left = 0;
            if (left.HasValue) Left += left.Value;
            if (addTop.HasValue) Top += addTop.Value;
            if (leftPercent.HasValue) { float pct = leftPercent.Value / 100f; Left += parent.ClientWidth * pct; }
        }

        /// <summary>
        /// Sets absolute positions. leftPercent is applied last, so it overrides left when both are
        /// given.
        /// </summary>
        public void MoveTo(MM? left = null, MM? top = null, float? leftPercent = null)
        {
            if (left.HasValue) Left = left.Value;
            if (top.HasValue) Top = top.Value;
            if (leftPercent.HasValue) { float pct = leftPercent.Value / 100f; Left = parent.ClientWidth * pct; }
        }

        /// <summary>
        /// Adds offsets to the current position. addLeft and addLeftPercent add up when both are
        /// given.
        /// </summary>
        public void Move(MM? addLeft = null, MM? addTop = null, float? addLeftPercent = null)
        {
            if (addLeft.HasValue) Left += addLeft.Value;
            if (addTop.HasValue) Top += addTop.Value;
            if (addLeftPercent.HasValue) { float pct = addLeftPercent.Value / 100f; Left += parent.ClientWidth * pct; }
        }

        /// <summary>
        /// Left acts as an anchor: the item's left edge for Start, its midpoint for Center, and its
        /// right edge for End. Direction is ignored here, and the item's width must already be set.
        /// Example: width 40, Left 100, End places the item at 60 and leaves Left at 60 - Spacing.
        /// Center leaves Left unchanged.
        /// </summary>
        public void Write(Item item, Align alignment = Align.Start)
        {
            MM xnew = item.Position.Width;
            MM autoleft = 0;
            if (alignment == Align.Center)
                autoleft = -xnew / 2f;
            if (alignment == Align.End)
                autoleft = -xnew;
            parent.Place(item, Left + autoleft, Top);
            if (alignment == Align.Start) Left += xnew + Spacing;
            if (alignment == Align.End) Left -= xnew + Spacing;
        }
        /// <summary>
        /// With no item, this starts a new line below all children and resets Left to the anchor
        /// for the alignment: 0, the centre of the client area, or its right edge. Otherwise Top
        /// grows by this item's height plus Spacing from the current Top, not from the lowest
        /// child. keepLeft leaves Left where Write moved it.
        /// </summary>
        public void WriteLine(Item item = null, Align alignment = Align.Start, bool keepLeft = false)
        {
            if (item == null)
            {
                NewLine();
                if (alignment == Align.Start) Left = 0;
                if (alignment == Align.Center) Left = parent.ClientWidth / 2f;
                if (alignment == Align.End) Left = parent.ClientWidth;
                return;
            }
            Write(item, alignment);
            Top += item.Position.Height + Spacing;
            if (!keepLeft)
            {
                if (alignment == Align.Start) Left = 0;
                if (alignment == Align.Center) Left = parent.ClientWidth / 2f;
                if (alignment == Align.End) Left = parent.ClientWidth;
            }
        }
        /// <summary>
        /// Builds a TextItem from the cursor's style and places it at the pen. With neither a width
        /// nor a percentage, both width and height are auto-sized. A given width fixes the width. A
        /// percentage wins over a width because it is applied last.
        /// </summary>
        public TextItem Write(string text, MM? width = null, float? percentWidth = null, Align alignment = Align.Start, bool applySpacing = true)
        {
            // A font is required before any text can be written.
            if (Font == null) throw new Exception("Cursor.Write : Font is not set !");
            MM spacing = Spacing;
            if (!applySpacing) spacing = 0;
            var item = new TextItem(Font, text)
                .WithAlignment(alignment: alignment)
                .WithTextColor(ForeColor)
                .WithBackColor(BackColor)
                .WithMargin(Margin)
                .WithAutoSize(AutoSizeMode.Height);
            if (!width.HasValue && !percentWidth.HasValue)
                item.WithAutoSize(AutoSizeMode.HeightAndWidth);
            if (width.HasValue)
                item.WithWidth(width.Value);
            if (percentWidth.HasValue)
            {
                // Subtracting the spacing makes items written by percentage fit side by side.
                // Example: client width 170, Spacing 2, two items at 50% are each 83 wide. They
                // sit at 0 and 85, and Left ends at 170.
                MM autoWidth = parent.ClientWidth * (percentWidth.Value / 100f);
                item.WithWidth(autoWidth - spacing);
            }
            if (Direction == CursorDirection.LeftToRight)
            {
                parent.Place(item, Left, Top);
                Left += item.Position.Width + spacing;
            }
            else // RightToLeft
            {
                // In right-to-left mode the item is shifted left by its own width, so its right
                // edge touches the pen.
                parent.Place(item, Left - item.Position.Width, Top);
                Left -= item.Position.Width + spacing;
            }
            return item;
        }

        /// <summary>
        /// Places an empty box that can carry a background color; each side defaults to 1 mm when
        /// not given. With newLine, Top moves down by the box height plus spacing and Left returns
        /// to its value before the call, so the next item goes directly below the space.
        /// </summary>
        public Item WriteSpace(MM? width = null, MM? height = null, float? percentWidth = null, bool applySpacing = true, bool newLine = false)
        {
            MM spacing = Spacing;
            if (!applySpacing) spacing = 0;
            MM oldLeft = Left;
            var item = new Item()
                .WithBackColor(BackColor)
                .WithMargin(Margin);

            if (width.HasValue)
                item.WithWidth(width.Value);
            else
                item.WithWidth(1);

            if (height.HasValue)
                item.WithHeight(height.Value);
            else
                item.WithHeight(1);

            if (percentWidth.HasValue)
            {
                MM autoWidth = parent.ClientWidth * (percentWidth.Value / 100f);
                item.WithWidth(autoWidth - spacing);
            }
            if (Direction == CursorDirection.LeftToRight)
            {
                parent.Place(item, Left, Top);
            }
            else // RightToLeft
            {
                parent.Place(item, Left - item.Position.Width, Top);
            }
            if (newLine)
            {
                Top += item.Position.Height + spacing;
                Left = oldLeft;
            }
            else
            {
                if (Direction == CursorDirection.LeftToRight)
                {
                    Left += item.Position.Width + spacing;
                }
                else // RightToLeft
                {
                    Left -= item.Position.Width + spacing;
                }
            }
            return item;
        }
        /// <summary>
        /// Places the text at Left whatever the Direction is. Top then moves down by the item's
        /// height plus spacing, and Left is restored to its value before the call. Only the height
        /// is auto-sized here, so the width comes from the arguments or from what the TextItem
        /// already has.
        /// </summary>
        public TextItem WriteLine(string text, MM? width = null, float? percentWidth = null, Align alignment = Align.Start, bool applySpacing = true)
        {
            if (Font == null) throw new Exception("Dursor.WriteLine : font is null !");
            var x = Left;
            MM spacing = Spacing;
            if (!applySpacing) spacing = 0;

            var item = new TextItem(Font, text)
                .WithAlignment(alignment: alignment)
                .WithTextColor(ForeColor)
                .WithBackColor(BackColor)
                .WithMargin(Margin)
                .WithAutoSize(AutoSizeMode.Height);
            if (width.HasValue)
                item.WithWidth(width.Value);
            if (percentWidth.HasValue)
            {
                MM autoWidth = parent.ClientWidth * (percentWidth.Value / 100f);
                item.WithWidth(autoWidth - spacing);
            }
            parent.Place(item, Left, Top);
            Top += item.Position.Height + spacing;
            Left = x;
            return item;
        }
        /// <summary>
        /// The box size comes from the ImageItem constructor's aspect rules. The cursor Margin is
        /// applied, and the pen moves by the box width plus Spacing in the current Direction.
        /// </summary>
        public ImageItem WriteImage(SKImage image, MM? width = null, MM? height = null)
        {
            var item = new ImageItem(image, width, height)
                .WithMargin(Margin);
            if (Direction == CursorDirection.LeftToRight)
            {
                parent.Place(item, Left, Top);
                Left += item.Position.Width + Spacing;
            }
            else
            {
                parent.Place(item, Left - item.Position.Width, Top);
                Left -= item.Position.Width + Spacing;
            }
            return item;
        }
        /// <summary>
        /// Draws a rule that by default spans the full client width and is 0.5 mm thick. The rule
        /// gets a margin only when one is passed, not the cursor's Margin. Because it goes through
        /// WriteLine(Item), Left resets to 0 and Top always grows by the rule height plus Spacing.
        /// applySpacing only changes the percentage width.
        /// </summary>
        public void WriteLineItem(MM? thickness = null, MM? width = null, float? percentWidth = null, Margin? margin = null, LineItemStyle style = LineItemStyle.Solid, bool applySpacing = true)
        {
            MM spacing = Spacing;
            if (!applySpacing) spacing = 0;
            var item = new LineItem()
                .WithWidth(parent.ClientWidth)
                .WithLineHeight(0.5f)
                .WithStyle(style);
            if (thickness.HasValue)
                item.WithLineHeight(thickness.Value);
            if (margin != null)
                item.WithMargin(margin);
            if (width.HasValue)
                item.WithWidth(width.Value);
            if (percentWidth.HasValue)
            {
                MM autoWidth = parent.ClientWidth * (percentWidth.Value / 100f);
                item.WithWidth(autoWidth - spacing);
            }
            WriteLine(item, Align.Start);
        }
    }
}
