/*
 * Carries the game data that PickGameAdapterController inspects to choose and build its child
 * game.
 */
namespace BB.Slots.Features.PickGames.Common.Controllers {
    internal class PickGameAdapterParams {
        public PickGameData Data;
    }
}
