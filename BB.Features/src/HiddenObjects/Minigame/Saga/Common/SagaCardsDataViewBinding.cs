/*
 * Binds SagaCardViewModel items to pooled HiddenObjectsCardPresenter items for the cards scroll
 * view. The cache is built in a static method because it must exist before the base constructor
 * runs. Its pool creates each new presenter from a card view for the ThemeId the data provider
 * reports at that moment, and starts with an initial capacity of 5.
 */
using BB.Features.HiddenObjects.Common;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.UI.ModelView;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common
{
    internal class SagaCardsDataViewBinding : DataViewBinding
    {
        public SagaCardsDataViewBinding(
            IHiddenObjectsViewFactory hiddenObjectsViewFactory,
            IHiddenObjectsDataProvider hiddenObjectsDataProvider,
            System.Func<IHiddenObjectsCardView, HiddenObjectsCardPresenter> hiddenObjectsCardPresenterFactory) :
            base(CreateScrollItemCache(hiddenObjectsViewFactory, hiddenObjectsDataProvider, hiddenObjectsCardPresenterFactory))
        {
            Bind<SagaCardViewModel, HiddenObjectsCardPresenter>();
        }
        
        private static IScrollItemCache CreateScrollItemCache(
            IHiddenObjectsViewFactory hiddenObjectsViewFactory,
            IHiddenObjectsDataProvider hiddenObjectsDataProvider,
            System.Func<IHiddenObjectsCardView, HiddenObjectsCardPresenter> hiddenObjectsCardPresenterFactory)
        {
            var scrollItemCache = new PooledScrollItemCache();
            scrollItemCache.RegisterPool<HiddenObjectsCardPresenter>(new Core.Utils.ObjectPool<Monosyne.MVC.IScrollItem>(
                () => hiddenObjectsCardPresenterFactory(hiddenObjectsViewFactory.CreateCardView(hiddenObjectsDataProvider.ThemeId)),
                CardsInitialCapacity)
            );
            return scrollItemCache;
        }

        private const int CardsInitialCapacity = 5;
    }
}
