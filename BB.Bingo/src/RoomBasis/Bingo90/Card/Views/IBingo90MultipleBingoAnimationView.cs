/*
 * Content view whose animation is played by PlayAsync, which callers can await.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    internal interface IBingo90MultipleBingoAnimationView : IContentView
    {
        Task PlayAsync();
    }
}
