/*
 * Drives a chef collect-ingredients popup from creation to completion, and completes with
 * Unit.Nothing after the show command returns or after creation is cancelled. A subclass builds
 * the popup in CreatePopupAsync and supplies the show animations and the analytics wrappers.
 * OnStart wires the popup's events, then awaits the show command. That command receives a behavior
 * that shows through ShowAsync or ShowFastAsync and hides through the popup's own HideAsync. While
 * the popup is up, its continue button, Shown event and tip requests call back into this
 * controller, and both the continue handler and the auto-close timer end the show with DoClose.
 * OnStop detaches these handlers and the timer, and OnDispose releases the popup.
 */
using System;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Monosyne;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal abstract class ChefCollectIngredientsPopupControllerBase<TPopupModel> : ControllerWithResultBase
        where TPopupModel : ChefCollectIngredientsPopupModelBase
    {
        private readonly ChefCollectIngredientsPopupControllerParameters<TPopupModel> _parameters;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IChefTipViewFactory _chefTipViewFactory;
        private readonly IChefAnalytics _chefAnalytics;

        /// <summary>
        /// Created only in OnShown when auto-close is enabled, so it stays null otherwise and
        /// OnStop must check for that.
        /// </summary>
        private GameTimer _autoCloseTimer;
        /// <summary>
        /// The tip view currently attached to the popup, or null; ShowTip replaces it when a newer
        /// request arrives.
        /// </summary>
        private IChefTipView _tip;
        private IChefCollectIngredientsPopupBase _popup;
        protected readonly TPopupModel Model;
        public sealed override bool HasFastInitialization => true;

        protected virtual bool NeedAutoClose => _parameters.Settings.NeedAutoClose;

        /// <summary>
        /// Fast showing reads the same auto-close setting, so an auto-closing popup also takes the
        /// ShowFastAsync path.
        /// </summary>
        protected bool NeedShowFast => _parameters.Settings.NeedAutoClose;

        protected abstract Task<IOperationResult<IChefCollectIngredientsPopupBase>> CreatePopupAsync();

        protected ChefCollectIngredientsPopupControllerBase(ChefCollectIngredientsPopupControllerParameters<TPopupModel> parameters,
            IFeedpostSharingCommand feedpostSharingCommand, IShowPopupCommand showPopupCommand, IMusicCoordinator musicCoordinator, IChefTipViewFactory chefTipViewFactory, IChefAnalytics chefAnalytics)
        {
            _parameters = parameters;
            _feedpostSharingCommand = feedpostSharingCommand;
            _showPopupCommand = showPopupCommand;
            _musicCoordinator = musicCoordinator;
            _chefTipViewFactory = chefTipViewFactory;
            _chefAnalytics = chefAnalytics;
            Model = parameters.Model;
        }

        protected sealed override void OnInitialize()
        {
        }

        /// <summary>
        /// This runs as async void, so completion is reported only through Complete, and each path
        /// that returns calls it.
        /// </summary>
        protected sealed override async void OnStart()
        {
            var createPopupResult = await CreatePopupAsync();
            // A dead controller or a cancelled creation ends the flow before any events are
            // attached; a popup that was created anyway is disposed here because _popup is never
            // set, so OnDispose would not reach it.
            if (IsControllerDead || createPopupResult.IsCancelled)
            {
                createPopupResult.DisposeIfCompleted();
                Complete(Unit.Nothing);
                return;
            }

            _popup = createPopupResult.Result;
            _popup.ContinueButtonClicked += OnContinueButtonClicked;
            _popup.Shown += OnShown;
            _popup.TipShowRequested += OnTipShowRequested;
            // The share option is hidden when there is no feedpost to share or when the popup will
            // close by itself.
            _popup.ShareCheckBoxHidden = Model.FeedpostModel.IsEmpty || NeedAutoClose;

            // Both scopes are disposed only when ShowPopupAsync returns, so they cover the whole
            // time the command keeps the popup up.
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                using (WrapShowPopupWithAnalytics())
                {
                    await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, GetShowingBehavior());
                }
            }

            Complete(Unit.Nothing);
        }

        protected abstract IDisposable WrapShowPopupWithAnalytics();

        protected abstract void SendContinueButtonClickedAnalytics();

        /// <summary>
        /// Detaching here stops a late button click, Shown event or timer tick from reaching this
        /// controller after it has stopped.
        /// </summary>
        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.ContinueButtonClicked -= OnContinueButtonClicked;
                _popup.Shown -= OnShown;
                _popup.TipShowRequested -= OnTipShowRequested;
            }

            if (_autoCloseTimer != null)
            {
                _autoCloseTimer.Elapsed -= OnAutoCloseTimerElapsed;
                _autoCloseTimer.Stop();
            }
        }

        protected override void OnDispose()
        {
            _popup.DisposeIfNotNull();
        }

        /// <summary>
        /// Shows the model's tip inside the popup for one show-and-hide cycle; only dish tips are
        /// handled, and any other tip model is ignored.
        /// </summary>
        protected async void ShowTip()
        {
            if (!(Model.TipModel is ChefDishExternalTipModel tipModel))
            {
                return;
            }

            var result = await _chefTipViewFactory.CreateAsync(tipModel, ChefTipOwner.CollectIngredientsPopup, StopToken);
            if (result.IsCancelled)
            {
                return;
            }

            // A newer request replaces the tip being shown: the old view is detached and disposed
            // before the new one is stored.
            if (_tip != null)
            {
                _popup.RemoveTip(_tip);
                _tip.Dispose();
            }

            _tip = result.Result;

            // The controller may have died while the view was being created; in that case the new
            // view is disposed instead of being added.
            if (IsControllerDead)
            {
                _tip.Dispose();
                return;
            }

            // A dish without a promo reports 0 for both the percent and the rule id.
            _chefAnalytics.SendCollectPopupTipOpenedImpression(tipModel.ChefId, tipModel.Dish.Id, ChefIndicatorResolver.ResolveFromTip(tipModel),
                tipModel.Dish.Promo?.Percent ?? 0, tipModel.Dish.Promo?.RuleId ?? 0, tipModel.TierId);

            // The local copy lets the using block and the identity check below refer to this
            // call's view even if a later call reassigns _tip during ShowAndHideAsync.
            var tip = _tip;
            using (tip)
            {
                _popup.AddTip(tip);
                await tip.ShowAndHideAsync();
                // Unless a newer tip has already replaced and removed it, the tip is removed and the
                // field cleared, so the next request does not remove or dispose a tip already
                // disposed by the using block.
                if (_tip == tip)
                {
                    _popup.RemoveTip(tip);
                    _tip = null;
                }
            }
        }

        /// <summary>
        /// Analytics is sent first, then sharing, when requested, is awaited before DoClose, so the
        /// popup stays open until sharing finishes.
        /// </summary>
        protected virtual async void OnContinueButtonClicked(bool needToShare)
        {
            SendContinueButtonClickedAnalytics();

            if (needToShare)
            {
                await _feedpostSharingCommand.ExecuteAsync(this, Model.FeedpostModel);
            }

            _popup.DoClose(Unit.Nothing);
        }

        private Func<Task> GetShowingFunc()
        {
            return NeedShowFast ? (Func<Task>)ShowFastAsync : ShowAsync;
        }

        /// <summary>
        /// The countdown starts only when the popup reports it is shown. The interval is converted
        /// to float milliseconds (3 seconds gives 3000), and the timer runs on the popup content's
        /// frame pulse.
        /// </summary>
        private void OnShown()
        {
            if (NeedAutoClose)
            {
                _autoCloseTimer = new GameTimer((float)_parameters.Settings.AutoCloseInterval.TotalMilliseconds, _popup.Content.GetFramePulse());
                _autoCloseTimer.Elapsed += OnAutoCloseTimerElapsed;
            }
        }

        /// <summary>
        /// The handler unsubscribes itself first, so further ticks from this timer do not request
        /// another close.
        /// </summary>
        private void OnAutoCloseTimerElapsed()
        {
            _autoCloseTimer.Elapsed -= OnAutoCloseTimerElapsed;
            _popup.DoClose(Unit.Nothing);
        }

        private void OnTipShowRequested()
        {
            ShowTip();
        }

        /// <summary>
        /// The show side comes from GetShowingFunc and the hide side from the popup's HideAsync;
        /// showing blocks view input and is awaited, and hiding is awaited as well.
        /// </summary>
        private ChefGenericShowingBehavior GetShowingBehavior()
        {
            return new ChefGenericShowingBehavior(GetShowingFunc(), _popup.HideAsync)
            {
                ShowOptions = ShowingBehaviorOptions.BlockViewInput | ShowingBehaviorOptions.WaitForShow | ShowingBehaviorOptions.Ui,
                HideOptions = ShowingBehaviorOptions.WaitForHide,
                ScalableSettings = new ScalableSettings(0.75f, 1f, 1536f / 1152f, 1.7786666f)
            };
        }

        protected abstract Task ShowAsync();

        protected abstract Task ShowFastAsync();
    }
}
