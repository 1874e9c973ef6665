/*
 * Swaps the adventure board for a new configuration. It stores the configuration in the shared
 * context, builds the new board, updates the booster bar and plays the change sound, and lets the
 * old board finish its completion animation. It then installs the new board and animates its
 * appearance. The configuration is set on the context before the build and before the booster
 * values are read.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Adventure.Sounds;
using BB.Features.Dice.Adventure.Animators;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Communication.Models.GetData.Adventure;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Adventure.Actions.ChangeConfiguration
{
    internal class AdventureChangeConfigurationActionHandler : IAdventureChangeConfigurationActionHandler
    {
        private readonly IAdventureBoardAppearAnimator _boardAppearAnimator;
        private readonly IBoardViewBuilder _boardViewBuilder;
        private readonly IAdventureMinigameContext _context;

        public AdventureChangeConfigurationActionHandler(IAdventureMinigameContext context,
            IAdventureBoardAppearAnimator boardAppearAnimator, IBoardViewBuilder boardViewBuilder)
        {
            _context = context;
            _boardAppearAnimator = boardAppearAnimator;
            _boardViewBuilder = boardViewBuilder;
        }

        public async Task HandleAsync(ConfigurationStepActionModelBase<AdventureConfigurationModel> actionModel,
            IAdventureMinigameView minigameView, ControllerBase controller, IViewContext viewContext,
            CancellationToken token)
        {
            _context.SetConfiguration(actionModel.Configuration);

            var newBoardOperation = await _boardViewBuilder.BuildAsync(true, token);
            // A cancelled build returns before anything visible changes, leaving the old board in
            // place.
            if (newBoardOperation.IsCancelled)
            {
                return;
            }

            minigameView.PointsMeter.SetBoosterBar(_context.ShowBoosterPromoIndication,
                _context.DoubleDiceBoosterExpiration);
            ((IAdventureSoundPlayer) minigameView.SoundPlayer).PlayChangeBoardSound();

            await minigameView.Board.PlayCompleteAnimationAsync();
            // If cancellation arrives during the old board's animation, the built board is
            // disposed because it will not be installed, and the old board stays.
            if (token.IsCancellationRequested)
            {
                newBoardOperation.Result.Dispose();
                return;
            }

            // Assigning Board replaces the old board on the view, and the appear animation then
            // runs with the new one in place.
            minigameView.Board = newBoardOperation.Result;
            await _boardAppearAnimator.AppearAsync(minigameView, token);
        }
    }
}
