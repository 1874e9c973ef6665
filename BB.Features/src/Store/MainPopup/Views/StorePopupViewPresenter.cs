/*
 * Drives what the store popup shows for a tab. InitializeAsync must run first: it picks a
 * behaviour strategy by the configured strategy type, initializes it with the strategy model and
 * returns its resource preload task. ShowContentAsync sets the ribbons and the active tab, then
 * takes one of two paths. The entering path plays the table's initial animation and then reveals
 * the chrome with animations. The switching path shows or hides each element at once and scrolls
 * or snaps the table. Both paths end with the status boost animation. ShowDummy hides the chrome
 * and shows the no-tiles state.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.MainPopup.BehaviourStrategies;
using BB.Features.Store.Models;
using BB.Utils;

namespace BB.Features.Store.MainPopup.Views
{
    internal class StorePopupViewPresenter : IStorePopupViewPresenter
    {
        private readonly IStorePopupView _popupView;
        private readonly IStorePopupBehaviourStrategyProvider _storePopupBehaviourStrategyProvider;
        private readonly IStoreViewConfigProvider _storeViewConfigProvider;

        private IStorePopupBehaviourStrategy _behaviourStrategy;

        public StorePopupViewPresenter(
            IStorePopupView popupView, IStorePopupBehaviourStrategyProvider storePopupBehaviourStrategyProvider,
            IStoreViewConfigProvider storeViewConfigProvider)
        {
            _popupView = popupView;
            _storePopupBehaviourStrategyProvider = storePopupBehaviourStrategyProvider;
            _storeViewConfigProvider = storeViewConfigProvider;
        }

        public Task InitializeAsync(CancellationToken token)
        {
            _behaviourStrategy = _storePopupBehaviourStrategyProvider.GetStrategy(_storeViewConfigProvider.StrategyModel.Type);
            _behaviourStrategy.Initialize(_storeViewConfigProvider.StrategyModel);
            return _behaviourStrategy.PreloadResourceAsync(token);
        }

        public void DeInitialize()
        {
            // The null-conditional lets DeInitialize run even if InitializeAsync never assigned a
            // strategy.
            _behaviourStrategy?.DeInitialize();
        }

        public Task ShowContentAsync(StoreModel storeModel, StoreTabModel storeTabModel, bool withEnteringAnimation, CancellationToken token)
        {
            _popupView.TabBarComponent.SetRibbons(storeModel.TabBarButtonRibbons);
            _popupView.TabBarComponent.SetActiveTab(storeTabModel.Type);

            // withEnteringAnimation set to true selects the entering path, and false selects the
            // switching path.
            return
                !withEnteringAnimation
                    ? ShowTabContentAsync(storeModel, storeTabModel, token)
                    : ShowTabContentInitiateAsync(storeModel, storeTabModel, token);
        }

        public void ShowTitle(StoreTabModel storeTabModel)
        {
            // Comparing with true makes a null tab model fall through to ShowDefault.
            if (storeTabModel?.NeedShowTitleExtraPercent == true)
            {
                _popupView.TabTitleComponent.ShowWithExtraPercent(storeTabModel.TitleIndicator.ExtraPercent);
            }
            else
            {
                _popupView.TabTitleComponent.ShowDefault();
            }
        }

        public void ShowDummy(StoreTab tab)
        {
            _popupView.PrsComponent.Hide();
            _popupView.PreloaderButtonComponent.Hide();
            _popupView.TabBarComponent.SetActiveTab(tab);
            _popupView.StoreTimerComponent.Hide();
            _popupView.ShowDummy();
        }

        /// <summary>
        /// Elements whose flags are false are left untouched on this path, whereas
        /// ShowTabContentAsync hides them explicitly.
        /// </summary>
        private async Task ShowTabContentInitiateAsync(StoreModel storeModel, StoreTabModel storeTabModel, CancellationToken token)
        {
            _popupView.ShowContent();
            await _popupView.TabView.TableComponent.StartInitialAnimationAsync(storeTabModel.Pointer, token);
            // A cancelled token stops the sequence after each awaited step. If the first await is
            // cancelled, nothing else is revealed and IsInitialAnimationShown stays false.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // The Initial showing strategies apply on this path and the Switching ones on the
            // other. The store context is passed as a JSON string.
            _behaviourStrategy.PlayAnimations(
                _popupView,
                storeTabModel.ShowingStrategiesModel.Initial,
                storeTabModel.Type,
                storeModel.GetStoreContext().ToJsonStringValue(),
                token);

            // Once this flag is set, a later ShowTabContentAsync for this tab snaps the table with
            // SetTo instead of scrolling.
            storeTabModel.IsInitialAnimationShown = true;
            _popupView.ShowCloseButtonAnimated();
            _popupView.TabBarComponent.ShowAnimated();
            if (storeModel.HasPreloader)
            {
                _popupView.PreloaderButtonComponent.ShowAnimated();
            }

            if (storeTabModel.HasInfoFeature)
            {
                _popupView.InfoButtonComponent.Show();
            }

            await _popupView.PrsComponent.ShowAnimatedAsync(
                storeModel.PrsInfo, storeModel.StatusBoost, storeTabModel.PrsIndicatorModel, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (storeTabModel.IndicationsModel.ShowTimer)
            {
                _popupView.StoreTimerComponent.ShowAnimated(
                    storeTabModel.IndicationsModel.IndicationType, storeTabModel.IndicationsModel.TimerEndTime, token);
            }

            await _popupView.PrsComponent.PlayStatusBoostAnimationAsync(storeModel.StatusBoost, token);
        }

        private async Task ShowTabContentAsync(StoreModel storeModel, StoreTabModel storeTabModel, CancellationToken token)
        {
            // The timer is hidden first and shown again only if ShowTimer is set, so a tab without
            // a timer never inherits one from the previous tab.
            _popupView.StoreTimerComponent.Hide();
            _popupView.ShowContent();
            if (storeTabModel.HasInfoFeature)
            {
                _popupView.InfoButtonComponent.Show();
            }
            else
            {
                _popupView.InfoButtonComponent.Hide();
            }

            _popupView.PrsComponent.Show(storeModel.PrsInfo, storeModel.StatusBoost, storeTabModel.PrsIndicatorModel);
            if (storeModel.HasPreloader)
            {
                _popupView.PreloaderButtonComponent.Show();
            }
            else
            {
                _popupView.PreloaderButtonComponent.Hide();
            }

            if (storeTabModel.IndicationsModel.ShowTimer)
            {
                _popupView.StoreTimerComponent.Show(
                    storeTabModel.IndicationsModel.IndicationType, storeTabModel.IndicationsModel.TimerEndTime, token);
            }

            // The first display of a tab without the entering animation scrolls to the pointer and
            // sets the flag. Later displays jump straight to the pointer with SetTo.
            if (!storeTabModel.IsInitialAnimationShown)
            {
                _popupView.TabView.TableComponent.ScrollTo(storeTabModel.Pointer);
                storeTabModel.IsInitialAnimationShown = true;
            }
            else
            {
                _popupView.TabView.TableComponent.SetTo(storeTabModel.Pointer);
            }

            _behaviourStrategy.PlayAnimations(
                _popupView,
                storeTabModel.ShowingStrategiesModel.Switching,
                storeTabModel.Type,
                storeModel.GetStoreContext().ToJsonStringValue(), token);

            await _popupView.PrsComponent.PlayStatusBoostAnimationAsync(storeModel.StatusBoost, token);
        }
    }
}
