/*
 * The win display, shown with a long amount and hidden asynchronously. It exposes origin and
 * destination nodes and their vector positions for reward movement.
 */
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views {
    internal interface IPirateWinComponent {
        Task ShowAsync(long amount);

        Task HideAsync();

        AbstractNode RewardOrigin { get; }

        ContainerNode RewardDestination { get; }

        Vector2D RewardOriginPosition { get; }

        Vector2D RewardDestinationPosition { get; }
    }
}
