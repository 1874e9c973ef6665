/*
 * Spacing view that exposes its size and switches between small and big spacing.
 */
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    internal interface IBingo90CardSpacingView : IContentView
    {
        Size SpacingSize { get; }
        void ToSmallSpace();
        void ToBigSpace();
    }
}
