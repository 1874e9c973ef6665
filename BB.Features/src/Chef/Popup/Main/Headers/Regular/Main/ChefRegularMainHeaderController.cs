/*
 * Feeds the main header component from the chef session. On start it binds the reward presenter to
 * the canvas, listens for the kitchen closing, and shows the header only if the current page is
 * Main. Showing has three modes, chosen by whether this is the first navigation and whether an
 * extra dish reward animation is pending. When the kitchen closes, the set look, rewards and
 * progress are refreshed at once, then the kitchen part hides and the main part shows.
 */
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.Headers.Common;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Headers.Regular.Main
{
    internal class ChefRegularMainHeaderController : ControllerBase
    {
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefSession _chefSession;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IChefHeaderRewardPresenter _mainRewardPresenter;
        private readonly IChefRegularHeaderMainComponent _headerView;

        public ChefRegularMainHeaderController(ChefEventAggregator eventAggregator,
                                               ChefSession chefSession,
                                               IChefNavigationHolder navigationHolder,
                                               IChefHeaderRewardPresenter mainRewardPresenter,
                                               IChefRegularHeaderMainComponent headerView)
        {
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
            _navigationHolder = navigationHolder;
            _mainRewardPresenter = mainRewardPresenter;
            _headerView = headerView;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// OnStart returns at the first await, before the header has finished showing.
        /// </summary>
        protected override async void OnStart()
        {
            _mainRewardPresenter.SetupView(Canvas);

            _eventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);

            // On any other page the header is not shown here; the kitchen closing handler shows it
            // later.
            if (_navigationHolder.CurrentPage == ChefPage.Main)
            {
                await ShowMainHeaderAsync();
            }
        }

        protected override void OnStop()
        {
            _eventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
        }

        protected override void OnDispose()
        {
        }

        private async void OnKitchenClosing()
        {
            // Set and rewards are refreshed before the transition starts, so the header appears
            // already up to date.
            UpdateMainHeaderState();
            UpdateMainHeaderRewards();
            _headerView.SetProgressImmediately(_chefSession.Restaurant.CompletionProgress);
            await _headerView.HideKitchenAndShowMainAsync();
        }

        private async Task ShowMainHeaderAsync()
        {
            UpdateMainHeaderState();
            UpdateMainHeaderRewards();

            if (!_navigationHolder.IsFirstNavigation)
            {
                // A later navigation shows the header without animation and with the final
                // progress.
                _headerView.Show();
                _headerView.SetProgressImmediately(_chefSession.Restaurant.CompletionProgress);
            }
            else if (_chefSession.ShouldPlayExtraDishRewardAnimation)
            {
                // With an extra dish reward animation pending, progress is set before the animated
                // show, so the bar itself does not animate.
                _headerView.SetProgressImmediately(_chefSession.Restaurant.CompletionProgress);
                await _headerView.ShowAsync();
            }
            else
            {
                // On the first plain navigation the header appears first, then the bar animates
                // from its current value to the completion progress.
                await _headerView.ShowAsync();

                // The controller can be stopped or disposed while the show animation runs; in that
                // case the progress animation is skipped.
                if (IsControllerAlive)
                {
                    await _headerView.SetProgressAnimatedAsync(_chefSession.Restaurant.CompletionProgress);
                }
            }
        }

        private void UpdateMainHeaderRewards()
        {
            // The rewards are copied into an array before they are handed to the presenter.
            _mainRewardPresenter.SetData(_chefSession.Restaurant.Rewards.ToArray());
        }

        private void UpdateMainHeaderState()
        {
            // The set order of the latest unlocked category chooses the header's "set_N" look.
            _headerView.SetupView(_chefSession.Restaurant.LatestUnlockedCategory.CategorySet.OrderId);
        }
    }
}
