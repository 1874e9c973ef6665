/*
 * Four insets in millimetres. TotalWidth and TotalHeight are taken off an item's size to get its
 * client area. Because the class is mutable and shared by reference, Copy is used wherever an
 * independent instance is needed.
 */
namespace lornerex.App.ReporterEngine
{
    public class Margin
    {
        public MM Left { get; set; } = 0;
        public MM Top { get; set; } = 0;
        public MM Right { get; set; } = 0;
        public MM Bottom { get; set; } = 0;
        public Margin() { }
        public Margin(MM all)
        { Left = Top = Right = Bottom = all; }
        public Margin(MM horizontal, MM vertical)
        {
            Left = Right = horizontal;
            Top = Bottom = vertical;
        }
        public Margin(MM left, MM top, MM right, MM bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
        /// <summary>
        /// These forward to the MM constructors, with the named arguments picking the overload that
        /// matches. Example: Margin(5f, 10f) gives 5 mm on the left and right and 10 mm on the top
        /// and bottom.
        /// </summary>
        public Margin(float all) : this(all: (MM)all) { }
        public Margin(float horizontal, float vertical) : this(horizontal: (MM)horizontal, vertical: (MM)vertical) { }
        public Margin(float left, float top, float right, float bottom) : this(left: (MM)left, top: (MM)top, right: (MM)right, bottom: (MM)bottom) { }
        public Margin Copy() { return new Margin(Left, Top, Right, Bottom); }
        public MM TotalWidth => Left + Right;
        public MM TotalHeight => Top + Bottom;
        public override string ToString() { return $"{Left};{Top};{Right};{Bottom}"; }
    }
}
