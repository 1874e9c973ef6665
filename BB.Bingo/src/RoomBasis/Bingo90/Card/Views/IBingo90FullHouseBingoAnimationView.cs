/*
 * Content view whose animation is started by Play, which returns void.
 */
using BB.Assets;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    internal interface IBingo90FullHouseBingoAnimationView : IContentView
    {
        void Play();
    }
}
