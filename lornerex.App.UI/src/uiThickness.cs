/*
 * A mutable set of four edge sizes, such as the margins the tile layout subtracts, with totals per
 * axis and helpers to grow or scale every edge. Because it is a class, holders that share one
 * instance see each other's changes; Clone gives an independent copy.
 */
namespace lornerex.App.UI
{
    public class uiThickness
    {
        public float All
        {
            // Write-only shorthand: assigning sets all four edges, and there is nothing to read
            // back.
            set { Left = value; Top = value; Right = value; Bottom = value; }
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        /// <summary>
        /// Width is the horizontal total and Height the vertical total; the tile layout subtracts
        /// Width from the tile width to size a child.
        /// </summary>
        public float Width => Left + Right;
        public float Height => Top + Bottom;

        //-------------------------------------------------------------------
        public uiThickness() { }
        //-------------------------------------------------------------------
        public uiThickness(float all)
        {
            Left = all;
            Top = all;
            Right = all;
            Bottom = all;
        }
        //-------------------------------------------------------------------
        public uiThickness(float leftRight, float topBottom)
        {
            Left = leftRight;
            Top = topBottom;
            Right = leftRight;
            Bottom = topBottom;
        }
        //-------------------------------------------------------------------
        public uiThickness(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
        //-------------------------------------------------------------------
        //-------------------------------------------------------------------
        public void Inflate(float value)
        {
            // Adds the same amount to each edge, so Width and Height each grow by twice the value.
            Left += value;
            Top += value;
            Right += value;
            Bottom += value;
        }
        //-------------------------------------------------------------------
        public void InflateKoef(float koef)
        {
            // Example: edges of 4 with koef 1.5 become 6, so Width goes from 8 to 12.
            Left *= koef;
            Top *= koef;
            Right *= koef;
            Bottom *= koef;
        }
        //-------------------------------------------------------------------
        public uiThickness Clone() => new uiThickness(Left, Top, Right, Bottom);
        //-------------------------------------------------------------------
        public override string ToString()
        {
            return string.Format("Left:{0}; Top:{1}; Right:{2}; Bottom:{3}", Left, Top, Right, Bottom);
        }
        //-------------------------------------------------------------------
        //-------------------------------------------------------------------
    } // end of uiThickness
}
