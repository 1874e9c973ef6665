/*
 * The map area, with a map piece target node and a rewards component. Its progress is set at once
 * from a value and maximum, or animated over a duration in milliseconds, and the map can be
 * completed.
 */
using BB.Features.Views.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views {
    internal interface IPirateMapComponent {
        AbstractNode MapPieceTarget { get; }
        IRewardsComponent RewardsComponent { get; }
        void SetProgressStatic(int value, int maxValue);
        Task SetProgressAnimatedAsync(int value, int durationMs);
        Task CompleteMapAsync();
    }
}
