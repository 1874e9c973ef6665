/*
 * Switches feature handling to a given game state, optionally tied to a controller, or clears it.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.GameStates;

namespace BB.App.FeaturedSystemObserver
{
    public interface IFeatureSystemObserver
    {
        /// <summary>
        /// controller defaults to null, so callers may pass only the game state.
        /// </summary>
        Task SetHandlingForGameStateAsync(GameState gameState, ControllerBase controller = null);
        void ClearHandling();
    }
}
