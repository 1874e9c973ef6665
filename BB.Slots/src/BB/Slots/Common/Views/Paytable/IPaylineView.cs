/*
 * Payline view for the paytable, with a size, a number setter and cell placement.
 */
using BB.Assets;
using Monosyne;

namespace BB.Slots.Common.Views.Paytable
{
    public interface IPaylineView : IContentView
    {
        Size PaylineSize { get; }

        void SetPaylineNumber(int number);
        /// <summary>
        /// Takes any IContentView, so both empty and filled cell views fit, placed at a Vector2D
        /// position.
        /// </summary>
        void AddPaylineCell(IContentView cell, Vector2D position);
    }
}
