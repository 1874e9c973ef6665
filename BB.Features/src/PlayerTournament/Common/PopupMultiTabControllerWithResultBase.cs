/*
 * Base for multi-tab controllers that show their content as a popup and complete when it closes. A
 * subclass calls StartShowPopup with its view, and the show-popup command displays it. A
 * completion source records when that show call finishes. A close normally completes the
 * controller, but ActivatePopupTabAsync closes the view, switches tab and shows the same view
 * again.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.PlayerTournament.Common
{
    public abstract class PopupMultiTabControllerWithResultBase<TTabKey> : MultiTabControllerWithResultBase<TTabKey>
    {
        private readonly IShowPopupCommand _showPopupCommand;
        
        /// <summary>
        /// Set by StartShowPopup(view) and reused by every later reshow.
        /// </summary>
        private IContentViewWithResult<Unit> _view;
        /// <summary>
        /// Replaced on each show; it completes once ShowPopupAsync's task finishes.
        /// </summary>
        private TaskCompletionSource<Unit> _showPopupCompletionSource;
        /// <summary>
        /// True except during ActivatePopupTabAsync; it decides whether a close ends the controller
        /// or belongs to a tab switch.
        /// </summary>
        private bool _shouldCompleteController;
        
        protected PopupMultiTabControllerWithResultBase(IShowPopupCommand showPopupCommand, ITabConfigurationsProvider<TTabKey> configurationsProvider) : base(configurationsProvider)
        {
            _showPopupCommand = showPopupCommand;
        }

        protected void StartShowPopup(IContentViewWithResult<Unit> view)
        {
            _view = view;
            StartShowPopup();
        }

        /// <summary>
        /// Clearing the flag first stops the close below from completing the controller. The reshow
        /// calls Reset, which sets the flag back to true.
        /// </summary>
        protected async Task ActivatePopupTabAsync(TTabKey tabKey)
        {
            _shouldCompleteController = false;
            await ClosePopupAsync();
            await ActivateTabAsync(tabKey);
            StartShowPopup();
        }

        /// <summary>
        /// Needs StartShowPopup to have run first, otherwise _view and the completion source are
        /// null. Waits for the pending show call to finish, not only for DoClose to return.
        /// </summary>
        protected async Task ClosePopupAsync()
        {
            _view.DoClose(Unit.Nothing);
            await _showPopupCompletionSource.Task;
        }
        
        protected virtual Task OnPopupClosingAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual IShowingBehavior CreateShowingBehavior()
        {
            return null;
        }

        private void Reset()
        {
            if (_view is not null)
            {
                _view.Closing -= OnViewClosing;
            }

            _shouldCompleteController = true;
        }

        private void StartShowPopup()
        {
            Reset();
            _view.Closing += OnViewClosing;
            ShowPopup();
        }

        /// <summary>
        /// Waits for the show call to finish, then runs the subclass hook, then completes the
        /// controller with Unit.Nothing, and finally detaches the handler through Reset.
        /// </summary>
        private async void OnViewClosing(Core.OperationResult<Unit> operationResult)
        {
            if (_shouldCompleteController)
            {
                await _showPopupCompletionSource.Task;
                await OnPopupClosingAsync();
                Complete(Unit.Nothing);
                Reset();
            }
        }
        
        /// <summary>
        /// The completion source is replaced before the await, so anyone waiting waits on the
        /// current show.
        /// </summary>
        private async void ShowPopup()
        {
            _showPopupCompletionSource = new TaskCompletionSource<Unit>();
            await _showPopupCommand.ShowPopupAsync(this, _view, CreateShowingBehavior());
            _showPopupCompletionSource.TrySetResult(Unit.Nothing);
        }
    }
}
