/*
 * Runs the Slots Arena screen. On start it fetches the grid of cities, creates the arena view,
 * builds one postcard view model per city through the facade, subscribes to their clicks and hands
 * them to the view. It then shows the popup and plays the opening postcard animation together
 * before completing with Unit, and after each await it cancels instead of continuing if the
 * operation was cancelled or the controller is dead. OnStop undoes the click subscriptions and
 * disposes the view, and a postcard click opens that city through the open-city command.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Facelift.Common;
using BB.Features.Facelift.SlotsArena.Common;
using BB.Features.Facelift.SlotsArena.Common.Models;
using BB.Features.Facelift.SlotsArena.Communication.Services;
using BB.Features.Facelift.SlotsArena.Views;
using BB.Features.Infra;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Features.Facelift.SlotsArena
{
    [UsedImplicitly]
    public class SlotsArenaController : ControllerWithResultBase
    {
        private readonly ISlotsArenaViewFactory _viewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ISlotsArenaCommunicationService _slotsArenaCommunicationService;
        private readonly ISlotsArenaFacade _slotsArenaFacade;
        private readonly IOpenCityCommand _openCityCommand;
        private readonly ISlotsArenaAnimator _slotsArenaAnimator;

        private ISlotsArenaView _slotsArenaView;
        private SlotsArenaPostcardViewModel[] _slotPostcardViewModels;

        public SlotsArenaController(
            ISlotsArenaViewFactory viewFactory,
            IShowPopupCommand showPopupCommand,
            ISlotsArenaCommunicationService slotsArenaCommunicationService,
            IOpenCityCommand openCityCommand,
            ISlotsArenaFacade slotsArenaFacade,
            ISlotsArenaAnimator slotsArenaAnimator)
        {
            _viewFactory = viewFactory;
            _showPopupCommand = showPopupCommand;
            _slotsArenaCommunicationService = slotsArenaCommunicationService;
            _slotsArenaFacade = slotsArenaFacade;
            _openCityCommand = openCityCommand;
            _slotsArenaAnimator = slotsArenaAnimator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Because the method is async void, the caller regains control at the first await and the
        /// rest of the sequence runs later, which is why each resume point rechecks the operation
        /// result and IsControllerDead.
        /// </summary>
        protected override async void OnStart()
        {
            var slotsArenaGridOperation = await _slotsArenaCommunicationService.GetSlotsArenaGridDataAsync(ViewContext, StopToken);
            if (slotsArenaGridOperation.IsCancelled || IsControllerDead)
            {
                Cancel();
                return;
            }

            var slotsArenaGridModel = slotsArenaGridOperation.Result;

            var slotsArenaCitiesModel = slotsArenaGridModel.CitiesModels;

            var slotsArenaViewFactoryOperation = await _viewFactory.CreateSlotsArenaViewAsync(StopToken);
            if (slotsArenaViewFactoryOperation.IsCancelled || IsControllerDead)
            {
                // The new view is not yet stored in _slotsArenaView, so OnStop would never dispose
                // it; it is released here before cancelling.
                slotsArenaViewFactoryOperation.DisposeIfCompleted();

                Cancel();
                return;
            }

            _slotPostcardViewModels = _slotsArenaFacade.GetSlotPostcardViewModels(slotsArenaCitiesModel);
            // OnStop removes this same handler, so the subscriptions last only while the
            // controller runs.
            _slotPostcardViewModels.ForEach(m => m.Clicked += OnClicked);

            _slotsArenaView = slotsArenaViewFactoryOperation.Result;
            _slotsArenaView.SetTableViewModels(_slotPostcardViewModels);

            // Complete is reached only after both the popup show task and the animation task
            // finish.
            await Task.WhenAll(
                    ShowSlotsArenaAsPopupAsync(),
                    _slotsArenaAnimator.ShowStartingPostcardsAnimationAsync(_slotsArenaView, StopToken)
                );

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // This is null when a cancel path returned before the view models were built, which is
            // why this field and the view are cleared or disposed independently.
            if (_slotPostcardViewModels != null)
            {
                _slotPostcardViewModels.ForEach(m => m.Clicked -= OnClicked);
                _slotPostcardViewModels = null;
            }

            _slotsArenaView.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
        }
        
        /// <summary>
        /// The clicked view model's Id is passed as the city id, and the child view context is
        /// disposed once the open-city command's task finishes.
        /// </summary>
        private async void OnClicked(ViewModelBase viewModel)
        {
            using (var viewContext = ViewContext.CreateChild())
            {
                await _openCityCommand.ExecuteAsync(this, viewModel.Id, viewContext, StopToken);
            }
        }

        private Task ShowSlotsArenaAsPopupAsync()
        {
            return _showPopupCommand
                .ShowPopupAsync<Unit>(_slotsArenaView, ViewContext, StopToken,
                    ShowingBehaviors.InvisibleSnapshot);
        }
    }
}
