/*
 * Creates the dice map popup for the current theme, fills it with the current mission and each
 * mission's minimap rewards, shows it, and always disposes it afterwards. Creation goes through
 * the popup command behind a spinner overlay. The setup steps are then added to a Flow in order:
 * mark the current mission, set up rewards for every mission, show the popup.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Linq;
using BB.Commands;
using BB.Controllers;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Rewards.Command;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Dice.Common.Commands 
{ 
    internal class CreateAndShowDiceMapPopupCommand : ICreateAndShowDiceMapPopupCommand 
    { 
        private readonly IDiceMinigameDataFacade _dataFacade;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IDicePathResolver _dicePathResolver;
        public CreateAndShowDiceMapPopupCommand(  
            IDiceMinigameDataFacade dataFacade, 
            ISetupRewardsComponentCommand setupRewardsComponentCommand, 
            IShowPopupCommand showPopupCommand, 
            IDicePathResolver dicePathResolver) 
        { 
            _dataFacade = dataFacade; 
            _setupRewardsComponentCommand = setupRewardsComponentCommand; 
            _showPopupCommand = showPopupCommand; 
            _dicePathResolver = dicePathResolver; 
        } 
        public async Task ExecuteAsync<TView>( 
            IViewContext viewContext, 
            IShowingBehavior showingBehavior, 
            CancellationToken token) where TView : IDiceMapPopupView 
        { 
            var popupCreationResult = 
                await _showPopupCommand.CreatePopupAsync<TView, Monosyne.Unit>( 
                    _dicePathResolver.ResolveMapPopupViewPath(_dataFacade.ThemeName), 
                    viewContext, 
                    token,  
                    OverlaySettings.SpinnerOverlay); 
            // A cancelled creation leaves no popup, so the method returns before the try block,
            // and the finally block has nothing to dispose.
            if (popupCreationResult.IsCancelled) 
            { 
                return; 
            } 
            var popup = popupCreationResult.Result; 
            try 
            { 
                // Holds one reward list per mission, in mission order. Index i pairs mission i
                // with popup.RewardsComponents[i], so the popup needs at least as many reward
                // components as there are missions; for example, 3 missions use components 0, 1
                // and 2.
                var rewardsPerMission = 
                    _dataFacade.Missions.SelectArray(m => m.MinimapRewards); 
                await new Flow(token, "Show map popup")
                    .WithVoid(() => popup.SetCurrentMission(_dataFacade.CurrentMissionIndex)) 
                    .WithTasks( 
                        () => rewardsPerMission.Select((m, i) => 
                            _setupRewardsComponentCommand.ExecuteAsync( 
                                popup.RewardsComponents[i], 
                                rewardsPerMission[i], 
                                token))) 
                    .WithTask(() => _showPopupCommand.ShowPopupAsync<Monosyne.Unit>(popup, viewContext, token, showingBehavior)) 
                    .Run(); 
            } 
            finally 
            { 
                // Runs whether the flow finishes, throws or is cancelled. The null-conditional
                // covers a null result.
                popup?.Dispose(); 
            } 
        } 
    } 
} 
