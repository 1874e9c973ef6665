/*
 * Attaches an out-of-dice tooltip to a minigame view when the view has a placeholder for it and
 * the UI config enables it. The method returns false only when cancellation stops it. It returns
 * true both when the tooltip is attached and when it is skipped.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;

namespace BB.Features.Dice.Common.Commands 
{ 
    internal class SetupOutOfDiceTooltipCommand : ISetupOutOfDiceTooltipCommand 
    { 
        private readonly IDiceMinigameViewsFactory _minigameViewsFactory;
        private readonly IDiceMinigameDataFacade _dataFacade;
        public SetupOutOfDiceTooltipCommand(  
            IDiceMinigameDataFacade dataFacade, 
            IDiceMinigameViewsFactory minigameViewsFactory) 
        { 
            _dataFacade = dataFacade; 
            _minigameViewsFactory = minigameViewsFactory; 
        } 
        public async Task<bool> SetupAsync(IMinigameView minigameView, CancellationToken token) 
        { 
            if (minigameView.OutOfDiceTooltipPlaceholder != null 
                && _dataFacade.UiConfig.ShowOutOfDiceTooltip) 
            { 
                var outOfDiceTooltipResult = 
                    await _minigameViewsFactory.CreateOutOfDiceTooltipAsync(_dataFacade.ThemeName, token); 
                if (outOfDiceTooltipResult.IsCancelled) 
                { 
                    return false; 
                } 
                // The token can be cancelled after creation has already succeeded. No view will
                // hold that tooltip, so it is disposed here before the method reports false.
                if (token.IsCancellationRequested) 
                { 
                    outOfDiceTooltipResult.Result.Dispose(); 
                    return false;     
                } 
                // From here on the view holds the tooltip. Its type is registered as
                // ExternallyOwned, so the container does not dispose it.
                minigameView.OutOfDiceTooltip = outOfDiceTooltipResult.Result; 
            } 
            return true; 
        } 
    } 
} 
