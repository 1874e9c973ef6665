/*
 * Adds the piggy info pages view on start. With a single page it opens that page once; otherwise
 * it loops show-next, open, delay and close until the controller is no longer alive. An
 * UpdatePiggyViewsEvent carrying info pushes that info to every page. Until the first opening, the
 * event also rebuilds the total-credits view on page 0, starting from the current amount minus the
 * pending delta. The first opening animates up to the current amount and subtracts the delta from
 * the service, so an increase is shown only once.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Events;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.MainPopup;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;

namespace BB.Features.Piggy.Common.Controllers
{
    internal class PiggyInfoPagesController : ControllerBase
    {
        [NotNull] private readonly IPiggyMainPopupPagesControl _pagesControl;
        [NotNull] private readonly IPiggyService _piggyService;
        [NotNull] private readonly IPiggyViewsFactory _viewsFactory;

        /// <summary>
        /// Set after the first OpenInfoAsync; it gates both the total-credits setup and the delta
        /// animation.
        /// </summary>
        private bool _isFirstTimeOpened;
        private IPiggyInfoPagesView _view;
        /// <summary>
        /// Assigned only in UpdateComponent, so it must be set by an update event before the first
        /// open that has a usable delta.
        /// </summary>
        private IPiggyTotalCreditsView _totalCreditsView;

        public PiggyInfoPagesController([NotNull] IPiggyMainPopupPagesControl pagesControl,
            [NotNull] IPiggyService piggyService,
            [NotNull] IPiggyViewsFactory viewsFactory)
        {
            _pagesControl = pagesControl;
            _piggyService = piggyService;
            _viewsFactory = viewsFactory;
        }

        public override bool HasFastInitialization => true;
        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _view = _viewsFactory.CreateInfoPages(Canvas.Game);
            Canvas.AddChild(_view);

            // A single page is shown and opened once, with no cycling.
            if (_view.Pages.Count == 1)
            {
                _view.ShowNextPage();
                await OpenInfoAsync();
            }
            else
            {
                await CycleInfoPagesAsync();
            }
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is UpdatePiggyViewsEvent updateEvent && updateEvent.IsInfoUpdated)
            {
                UpdateComponent(updateEvent.Info);
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.DisposeIfNotNull();
        }

        private void UpdateComponent(PiggyInfoModel info)
        {
            for (var i = 0; i < _view.Pages.Count; i++)
            {
                var page = _view.Pages[i];
                page.SetData(info);

                // Until the first open, every update rebuilds the total-credits view for page 0,
                // and each rebuilt view is added to the view's ownership.
                if (i == 0 && !_isFirstTimeOpened)
                {
                    if (page.HasAnimationControl)
                    {
                        var hasDelta = TryGetDelta(out var delta);
                        _totalCreditsView = new PiggyTotalCreditsView(page.AnimationControl);
                        // E.g. CreditsAmount 500 and delta 120 start the counter at 380, which the
                        // first open then animates up to 500.
                        _totalCreditsView.SetInitialAmount(_piggyService.Info.CreditsAmount - (hasDelta ? delta : 0),
                            info.Status == PiggyStatus.Maxed);

                        _view.AddOwnership(_totalCreditsView);
                    }
                    else
                    {
                        _totalCreditsView = PiggyNullTotalCreditsView.Instance;
                    }
                }
            }
        }

        private async Task CycleInfoPagesAsync()
        {
            // The Flow runs its steps in order under StopToken; the recursive call repeats the
            // full pass for as long as the controller is alive.
            await new Flow(StopToken, "CycleInfoPagesFlow")
                .WithVoid(() => _view.ShowNextPage())
                .WithTask(OpenInfoAsync)
                .WithTask(() => _pagesControl.DelayInfoAsync())
                .WithTask(() => _pagesControl.CloseInfoAsync())
                .Run();

            if (IsControllerAlive)
            {
                await CycleInfoPagesAsync();
            }
        }

        private async Task OpenInfoAsync()
        {
            if (!IsControllerAlive)
            {
                return;
            }

            await _pagesControl.OpenInfoAsync();

            if (!_isFirstTimeOpened)
            {
                if (TryGetDelta(out var delta))
                {
                    _totalCreditsView.AnimateTotalCredits(
                        _piggyService.Info.CreditsAmount - delta,
                        _piggyService.Info.CreditsAmount,
                        _piggyService.Info.Status == PiggyStatus.Maxed);
                }

                // Runs even when TryGetDelta failed, e.g. CreditsDelta 600 with amount 500 plays
                // no animation but still drops CreditsDelta to 0.
                _piggyService.CreditsDelta -= delta;
                _isFirstTimeOpened = true;
            }
        }

        private bool TryGetDelta(out int delta)
        {
            // The cast to int truncates any fraction.
            delta = (int) _piggyService.CreditsDelta;

            // Requires a positive delta strictly below the amount, so the animation's start value
            // stays above zero.
            return delta > 0 && _piggyService.Info.CreditsAmount > delta;
        }
    }
}
