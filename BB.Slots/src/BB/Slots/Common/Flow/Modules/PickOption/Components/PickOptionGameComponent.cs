/*
 * Runs one pick-option round as a loose component. On start it creates the option popup, fills it
 * with the options from the parameters and shows it with tap-outside dismissal turned off. When
 * the player picks, the chosen value goes to the pick-game API as a reveal for the module id in
 * the parameters. A valid spin result closes the popup and is handed to the slot requestor, and
 * the component then completes, or cancels if that step does not complete or the controller is
 * gone. An invalid result reports error 657 and returns, leaving the popup open and the component
 * neither completed nor cancelled.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Slots.Common.Flow.Modules.PickOption.Data;
using BB.Slots.Common.Flow.Modules.PickOption.Views;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Features.PickGames.Common.Communication;
using Core;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.PickOption.Components
{
    internal class PickOptionGameComponent : LooseSlotComponentBase
    {
        private readonly PickOptionParams _parameters;
        private readonly ISlotErrorHandler _errorHandler;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IPickGameApi _api;
        private readonly ISlotRequestor _slotRequestor;

        public PickOptionGameComponent(PickOptionParams parameters, ISlotErrorHandler errorHandler, IShowPopupCommand showPopupCommand, IPickGameApi api, ISlotRequestor slotRequestor)
        {
            _parameters = parameters;
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
            _api = api;
            _slotRequestor = slotRequestor;
        }
        
        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // If creation does not complete, nothing is shown and the component stays started
            // without completing or cancelling.
            var popupOperation = await _showPopupCommand.CreatePopupAsync<IPickOptionView, Unit>(ViewContext, StopToken);

            if (popupOperation.IsCompleted)
            {
                // The using disposes the popup when OnStart leaves this block, which happens only
                // after ShowPopupAsync has been awaited, so the popup lives through the pick and
                // the reveal.
                using var popup = popupOperation.Result.WithOptions(_parameters.Data);

                popup.Selected += OnSelected;
                
                await _showPopupCommand.ShowPopupAsync(popup, ViewContext, StopToken,
                    BB.UI.ShowingBehavior.ShowingBehaviors.DefaultNoTapOutside);
            }
        }

        private async void OnSelected(IPickOptionView popup, int value)
        {
            var revealOperation = await _api.RevealPickAsync(_parameters.ModuleId, ProcessEventRequestArgs.PickOption(value), StopToken);

            // When the reveal did not complete or the controller is no longer alive, the response
            // is not processed, and nothing here completes or cancels the component.
            if (revealOperation.IsCompleted && IsControllerAlive)
            {
                await ProcessResponseAsync(popup, revealOperation);
            }
        }

        private async Task ProcessResponseAsync(IPickOptionView popup, OperationResult<SpinResultDataModel> revealOperation)
        {
            var spinResult = SpinResultConverter.ToModel(revealOperation.Result);

            if (!spinResult.IsValid)
            {
                _errorHandler.HandleError(657, "Spin result model is invalid.");
                
                return;
            }

            // The popup closes before the external spin result is processed, so it is already
            // closed whether processing later completes or the component cancels.
            popup.DoClose(Unit.Nothing);
            
            var processOperation = await _slotRequestor.ProcessExternalSpinResultAsync(spinResult, StopToken);

            if (processOperation.IsCompleted && IsControllerAlive)
            {
                Complete(Unit.Nothing);
            }
            else
            {
                Cancel();
            }
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
