/*
 * Shows the map-milestone welcome popup and then the rules popup, one after the other, and
 * completes the controller with Unit.Nothing. Both popups are loaded with high download priority
 * and shown with the InvisibleSnapshot behaviour, and both use the controller's StopToken. If
 * either load does not complete, Cancel is called. While the rules popup is loaded, its slider's
 * next and previous buttons move one page forward or back. OnStop removes those handlers, and
 * OnDispose disposes whichever popups were created.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.MapMilestones.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.MapMilestones.Controllers
{
    public class MapMilestoneWelcomeRulesController : ControllerWithResultBase<Unit>
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IMapMilestoneResourcesPathResolver _pathResolver;
        private readonly IShowPopupCommand _showPopupCommand;

        /// <summary>
        /// These are assigned only after a successful load and may stay null, which is why
        /// OnDispose uses DisposeIfNotNull.
        /// </summary>
        private IMapMilestoneWelcomePopupView _welcomePopup;
        private IMapMilestoneRulesPopupView _rulesPopup;

        /// <summary>
        /// This is set from the rules popup only after it loads, so OnStop checks it for null
        /// before it unsubscribes.
        /// </summary>
        private IRulesSliderComponent _sliderComponent;

        public MapMilestoneWelcomeRulesController(
            ICreateResourceCommand resourceCommand,
            IMapMilestoneResourcesPathResolver pathResolver,
            IShowPopupCommand showPopupCommand
        )
        {
            _createResourceCommand = resourceCommand;
            _pathResolver = pathResolver;
            _showPopupCommand = showPopupCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            
        }

        /// <summary>
        /// OnStart is async void, so the base class cannot await it; the end of the flow is
        /// reported through Complete.
        /// </summary>
        protected override async void OnStart()
        {
            // One token is captured and passed to both loads and both shows, so stopping the
            // controller cancels whichever step is running.
            var cancellationToken = StopToken;
            // The welcome popup is awaited to the end, so the rules popup is loaded only after the
            // welcome popup has been shown and closed.
            await ShowWelcomePopupAsync(cancellationToken);
            await ShowRulesPopupAsync(cancellationToken);
            
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            if (_sliderComponent != null)
            {
                _sliderComponent.NextButtonClicked -= OnNextButtonClicked;
                _sliderComponent.PreviousButtonClicked -= OnPreviousButtonClicked;
            }
        }

        protected override void OnDispose()
        {
            _welcomePopup.DisposeIfNotNull();
            _rulesPopup.DisposeIfNotNull();
        }
        
        private async void OnNextButtonClicked()
        {
            // This asks for the page after the current one, for example page 2 to page 3; the
            // index is not clamped here.
            await _sliderComponent.ShowPageAsync(_sliderComponent.CurrentPage + 1);
        }

        private async void OnPreviousButtonClicked()
        {
            // This asks for the page before the current one, for example page 2 to page 1, again
            // without clamping.
            await _sliderComponent.ShowPageAsync(_sliderComponent.CurrentPage - 1);
        }
        
        private async Task ShowWelcomePopupAsync(CancellationToken token)
        {
            var path = _pathResolver.GetWelcomePopupPath();
            var popupResult = await _createResourceCommand.ExecuteAsync<IMapMilestoneWelcomePopupView>(path, DownloadSettings.WithHighPriority, token);
            if (popupResult.IsCompleted)
            {
                _welcomePopup = popupResult.Result;
                await _showPopupCommand.ShowPopupAsync(_welcomePopup, ViewContext, token, ShowingBehaviors.InvisibleSnapshot);
            }
            else
            {
                Cancel();
            }
        }
        
        
        
        private async Task ShowRulesPopupAsync(CancellationToken token)
        {
            var path = _pathResolver.GetRulesPopupPath();
            var popupResult = await _createResourceCommand.ExecuteAsync<IMapMilestoneRulesPopupView>(path, DownloadSettings.WithHighPriority, token);
            if (popupResult.IsCompleted)
            {
                _rulesPopup = popupResult.Result;
                
                _sliderComponent = _rulesPopup.RulesSliderComponent;
                // The handlers are attached before the popup is shown, so page navigation works
                // for as long as the popup is visible; OnStop detaches them.
                _sliderComponent.NextButtonClicked += OnNextButtonClicked;
                _sliderComponent.PreviousButtonClicked += OnPreviousButtonClicked;
                
                await _showPopupCommand.ShowPopupAsync(_rulesPopup, ViewContext, token, ShowingBehaviors.InvisibleSnapshot);
            }
            else
            {
                Cancel();
            }
        }
    }
}
