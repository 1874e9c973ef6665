/*
 * Shows a feature as a popup. It loads the content view from the view provider, decorates it
 * through the base binding and lets the subclass validate it. It then creates a popup, places the
 * view inside, and sets the background, ribbon and close button from the feature. Showing waits on
 * the popup command, then detaches the content and closes the controller; the popup is also the
 * view used for screen tracking.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Views;
using BB.MonosyneExt;
using BB.ScreenTracking;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.FeaturedSystem.Controller
{
    public abstract class GenericFeatureControllerBase : FeatureControllerBase
    {
        private readonly IFeaturedViewProvider _viewProvider;
        private IContentView _view;
        private readonly IShowPopupCommand _showPopupCommand;

        protected GenericFeatureControllerBase(
            FeatureControllerParameters parameters,
            IComponentsBinder binder, 
            IFeaturedViewProvider viewProvider,
            IShowPopupCommand showPopupCommand,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IScreenTracker screenTracker,
            IActionsBinder actionsBinder, 
            System.Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory) : 
            base(parameters, binder, featureWorkflowProcessor, screenTracker, actionsBinder, bindingErrorHandlerFactory)
        {
            _viewProvider = viewProvider;
            _showPopupCommand = showPopupCommand;
        }
        
        protected IFeaturedPopup Popup { get; private set; }
        
        /// <summary>
        /// Passed to the popup command in ShowViewAsync; subclasses override it to change how the
        /// popup is shown.
        /// </summary>
        protected virtual GenericShowingBehavior ShowingBehavior => ShowingBehaviors.DefaultNoTapOutside;

        public override bool HasFastInitialization => true;

        protected abstract Task<OperationResult<IFeaturedPopup>> CreatePopupAsync(CancellationToken token);

        protected abstract bool ValidateView(IContentView view, FeatureModel feature);

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Returns true only when loading, decoration, validation and popup creation all succeed. A
        /// failure after a successful load calls Cancel before returning false, and OnStart then
        /// cancels on any false result.
        /// </summary>
        protected override async Task<bool> PrepareViewToShowAsync()
        {
            // The stop token is read once, so every step here checks the same cancellation.
            var token = StopToken;
            var loadOperation = await LoadViewAsync(token);
            if (loadOperation.IsCompleted)
            {
                _view = loadOperation.Result;
                await DecorateAsync(_view, token);
                // Only cancellation is checked after decoration; DecorateAsync itself cancels when
                // the bind does not complete.
                if (token.IsCancellationRequested)
                {
                    Cancel();
                    return false;
                }
                
                if (!ValidateView(_view, Feature))
                {
                    Cancel();
                    return false;
                }

                var popupOperation = await CreatePopupAsync(token);
                if (popupOperation.IsCompleted)
                {
                    Popup = popupOperation.Result;
                    // The content goes in before the container is set from the feature's
                    // background, ribbon and close-button settings.
                    Popup.SetContent(_view);
                    Popup.ConfigureContainer(Feature.HideBackground, Feature.HideRibbon, Feature.PopupCloseButtonModel);
                    return true;
                }
                
                Cancel();
            }
            
            return false;
        }

        protected override async Task ShowViewAsync()
        {
            // Waits until the popup is finished, detaches the view from it, and then Close reports
            // the close and completes with Closed true.
            await _showPopupCommand.ShowPopupAsync<bool>(this, Popup, ShowingBehavior);
            Popup.RemoveContent();
            Close();
        }

        protected override IContentView GetView()
        {
            return Popup;
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            // _view is still null if loading failed, and Popup is null if popup creation failed or
            // never ran.
            _view.DisposeIfNotNull();
            Popup.DisposeIfNotNull();
        }

        /// <summary>
        /// Unlike Close, this completes through Continue, so Closed is false and the workflow
        /// processor is not told of a close.
        /// </summary>
        protected void ClosePopup()
        {
            Popup.DoClose(true);
            Continue();
        }

        /// <summary>
        /// Virtual so subclasses can get the view elsewhere; by default the provider is asked for
        /// the feature's rendering model.
        /// </summary>
        protected virtual Task<OperationResult<IContentView>> LoadViewAsync(CancellationToken token)
        {
            return _viewProvider.GetAsync(Feature.RenderingModel, token);
        }
    }
}
