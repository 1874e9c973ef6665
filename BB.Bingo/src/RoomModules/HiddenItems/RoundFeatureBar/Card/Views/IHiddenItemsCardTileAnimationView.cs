/*
 * Contract for a card tile animation view placed by a vector position and shown through an
 * awaitable call.
 */
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
    internal interface IHiddenItemsCardTileAnimationView : IContentView
    {
        void SetPosition(Vector2D position);

        Task ShowAsync();
    }
}
