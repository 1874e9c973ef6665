/*
 * Declares a board. It has a container for thrown items, a fly target node for rewards, and tiles
 * that are added one at a time and fetched by index or as first and last. It also offers a static
 * display and awaitable appear and complete animations.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Views.Components.Tiles;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal interface IBoardView : IContentView
    {
        ContainerNode ThrowableContainerNode { get; }
        AbstractNode RewardFlyTargetNode { get; }
        ITileComponent GetFirstTile();
        ITileComponent GetLastTile();
        ITileComponent GetTile(int index);
        void AddTile(ITileComponent tileComponent);
        void ShowStatic();
        Task PlayCompleteAnimationAsync();
        Task PlayAppearAnimationAsync();
    }
}
