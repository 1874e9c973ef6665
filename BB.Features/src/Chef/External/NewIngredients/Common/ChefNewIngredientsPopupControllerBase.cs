/*
 * Base for controllers that show a new-ingredients popup and finish with Unit.Nothing. Subclasses
 * create the popup and ingredient templates during initialization, prepare it in SetupPopupAsync
 * and supply an analytics scope. OnStart hooks popup events, shows the popup inside music,
 * analytics and load-statistics scopes, and completes when showing ends. The continue button can
 * share the feedpost before closing. An auto-close timer is created when the popup is shown, and
 * tip requests load a tip and display it inside the popup. OnStop unhooks the events and stops the
 * timer.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.External.Tips;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.External.NewIngredients.LoadStatistic;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt.Utils;
using Monosyne;

namespace BB.Features.Chef.External.NewIngredients.Common
{
    internal abstract class ChefNewIngredientsPopupControllerBase<TPopupView, TPopupModel> : ControllerWithResultBase
        where TPopupView : IChefNewIngredientsPopupBase where TPopupModel : ChefNewIngredientsPopupModelBase
    {
        private readonly ChefNewIngredientsPopupControllerParameters<TPopupModel> _parameters;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IChefTipViewFactory _chefTipViewFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefCollectIngredientsPopupStatisticsManager _loadStatisticsManager;

        /// <summary>
        /// Taken from the parameters and shared with subclasses.
        /// </summary>
        protected readonly TPopupModel Model;

        /// <summary>
        /// Created in OnShown only when NeedAutoClose is true; otherwise it stays null, which
        /// OnStop checks.
        /// </summary>
        private GameTimer _autoCloseTimer;
        protected TPopupView Popup;
        /// <summary>
        /// The tip being displayed; it is replaced when a newer one loads and cleared after its
        /// show-and-hide ends.
        /// </summary>
        private IChefTipView _tip;

        protected ChefNewIngredientsPopupControllerBase(ChefNewIngredientsPopupControllerParameters<TPopupModel> parameters,
            IFeedpostSharingCommand feedpostSharingCommand, IShowPopupCommand showPopupCommand,
            IMusicCoordinator musicCoordinator,
            IChefTipViewFactory chefTipViewFactory, IChefAnalytics chefAnalytics,
            IChefCollectIngredientsPopupStatisticsManager loadStatisticsManager)
        {
            _parameters = parameters;
            _feedpostSharingCommand = feedpostSharingCommand;
            _showPopupCommand = showPopupCommand;
            _musicCoordinator = musicCoordinator;
            _chefTipViewFactory = chefTipViewFactory;
            _chefAnalytics = chefAnalytics;
            _loadStatisticsManager = loadStatisticsManager;

            Model = parameters.Model;
        }

        protected virtual bool NeedAutoClose => _parameters.Settings.NeedAutoClose;
        /// <summary>
        /// By default this returns the same NeedAutoClose setting; subclasses can override either
        /// property on its own.
        /// </summary>
        protected virtual bool NeedShowFast => _parameters.Settings.NeedAutoClose;

        protected override void OnInitialize()
        {
            // Popup must exist before OnStart subscribes to it and before OnDispose disposes it.
            Popup = CreatePopup();
            CreateIngredientTemplates();
        }

        protected override async void OnStart()
        {
            Popup.ContinueButtonClicked += OnContinueButtonClicked;

            Popup.Shown += OnShown;
            Popup.TipShowRequested += OnTipShowRequested;

            // Captured once, so the check after setup and the show call use the same token.
            var stopToken = StopToken;

            await SetupPopupAsync();

            // If the controller stopped during setup, it completes without showing the popup.
            if (stopToken.IsCancellationRequested)
            {
                Complete(Unit.Nothing);
                return;
            }

            // The share checkbox is hidden when there is nothing to share or when the popup closes
            // itself.
            Popup.ShareCheckBoxHidden = Model.FeedpostModel.IsEmpty || NeedAutoClose;

            // The three scopes close in reverse order once ShowPopupAsync returns, so they cover
            // exactly the time the popup is shown.
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                using (WrapShowPopupWithAnalytics())
                {
                    using (_loadStatisticsManager.InitSession())
                    {
                        await _showPopupCommand.ShowPopupAsync(Popup, ViewContext, stopToken,
                            GetShowingBehavior());
                    }
                }
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            Popup.ContinueButtonClicked -= OnContinueButtonClicked;

            Popup.Shown -= OnShown;
            Popup.TipShowRequested -= OnTipShowRequested;

            if (_autoCloseTimer != null)
            {
                _autoCloseTimer.Elapsed -= OnAutoCloseTimerElapsed;
                _autoCloseTimer.Stop();
            }
        }

        protected override void OnDispose()
        {
            Popup.Dispose();
        }


        protected abstract TPopupView CreatePopup();
        protected abstract void CreateIngredientTemplates();
        protected abstract Task SetupPopupAsync();
        protected abstract IDisposable WrapShowPopupWithAnalytics();


        protected async void ShowTip()
        {
            // Only ChefDishExternalTipModel tips are shown; any other tip model leaves the request
            // ignored.
            if (!(Model.TipModel is ChefDishExternalTipModel tipModel))
                return;

            var tipResult = await _chefTipViewFactory.CreateAsync(tipModel, ChefTipOwner.CollectIngredientsPopup,
                StopToken);

            if (tipResult.IsCancelled)
                return;

            // A tip left over from an earlier request is removed and disposed before the new one
            // takes its place.
            if (_tip != null)
            {
                Popup.RemoveTip(_tip);
                _tip.Dispose();
            }

            _tip = tipResult.Result;

            // In case that controller already disposed during await operations above,
            // it would achieve situation that tip view still alive due to not been properly disposed.
            // So check for situation and dispose tip view appropriately
            if (IsControllerDead)
            {
                _tip.Dispose();
                return;
            }

            // With no promo, the percent and rule id fall back to their types' default values.
            _chefAnalytics.SendCollectPopupTipOpenedImpression(tipModel.ChefId, tipModel.Dish.Id,
                ChefIndicatorResolver.ResolveFromTip(tipModel),
                tipModel.Dish.Promo?.Percent ?? default,
                tipModel.Dish.Promo?.RuleId ?? default, tipModel.TierId);

            // The using block disposes the tip after removal, even if the show-and-hide throws.
            using (_tip)
            {
                Popup.AddTip(_tip); //Add tip into tip container
                await _tip.ShowAndHideAsync(); // Show tip
                Popup.RemoveTip(_tip); //Remove tip if it exist
            }

            // Cleared so a later request does not remove or dispose this tip again.
            _tip = null;
        }

        protected abstract void SendContinueButtonClickedAnalytics();

        protected virtual async void OnContinueButtonClicked(bool needToShare)
        {
            // Analytics are sent before sharing, and the popup closes only after the awaited share
            // finishes.
            SendContinueButtonClickedAnalytics();

            if (needToShare)
            {
                await _feedpostSharingCommand.ExecuteAsync(this, Model.FeedpostModel);
            }

            Popup.DoClose(Unit.Nothing);
        }

        void OnShown()
        {
            if (NeedAutoClose)
            {
                // The interval is converted to float milliseconds, so a 5-second setting gives
                // 5000, and the timer runs on the popup content's frame pulse.
                _autoCloseTimer = new GameTimer((float) _parameters.Settings.AutoCloseInterval.TotalMilliseconds,
                    Popup.Content.GetFramePulse());
                _autoCloseTimer.Elapsed += OnAutoCloseTimerElapsed;
            }
        }

        void OnAutoCloseTimerElapsed()
        {
            // Closes the same way as Continue but skips analytics and sharing.
            Popup.DoClose(Unit.Nothing);
        }

        void OnTipShowRequested()
        {
            ShowTip();
        }
    }
}
