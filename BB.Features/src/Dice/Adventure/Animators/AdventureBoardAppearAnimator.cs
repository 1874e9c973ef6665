/*
 * Plays the board's appear animation, then reveals the progress-changing tiles under one shared
 * sound. AppearAsync reads the board's tiles from the shared minigame context to pick which tile
 * components to animate. The board animation must finish before any tile starts to appear.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Extensions;
using BB.Features.Dice.Adventure.Sounds;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Adventure.Animators
{
    internal class AdventureBoardAppearAnimator : IAdventureBoardAppearAnimator
    {
        private readonly IAdventureMinigameContext _context;

        public AdventureBoardAppearAnimator(IAdventureMinigameContext context)
        {
            _context = context;
        }

        public async Task AppearAsync(IAdventureMinigameView minigameView, CancellationToken token)
        {
            await minigameView.Board.PlayAppearAnimationAsync();
            // Cancellation is checked only here, between the board phase and the tile phase.
            // Neither animation receives the token.
            if (token.IsCancellationRequested)
            {
                return;
            }

            var tileComponents = minigameView.Board.GetTileComponents<UpdateProgressTileComponent>
                                                                     (_context.Board.Tiles, 
                                                                      TileActionType.IncreaseAdventureProgress, 
                                                                      TileActionType.DecreaseAdventureProgress);
            ((IAdventureSoundPlayer)minigameView.SoundPlayer).PlayAppearUpdateProgressItemsSound();
            // All tile animations start together, and the method completes when the slowest one
            // finishes.
            await Task.WhenAll(tileComponents.Select(t => t.AppearAsync()));
        }
    }
}
