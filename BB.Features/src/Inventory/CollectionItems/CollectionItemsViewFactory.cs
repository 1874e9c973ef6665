/*
 * Creates collection items views backed by a pooled data binding. Each view gets its own binding,
 * whose cache pools card template views sized and configured for that view. The overload that
 * takes a foreground type forwards to the plain one without using that argument. The class is a
 * singleton, but every call builds a new pool, cache and binding.
 */
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Rewards;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;
using Monosyne.UI.Manager;
using PackageAttributes;

namespace BB.Features.Inventory.CollectionItems
{
    [Singleton]
    public class CollectionItemsViewFactory : ICollectionItemsViewFactory
    {
        private readonly Game _game;
        private readonly ICollectionItemViewFactory _collectionItemViewFactory;
        
        public CollectionItemsViewFactory(Game game, ICollectionItemViewFactory collectionItemViewFactory)
        {
            _game = game;
            _collectionItemViewFactory = collectionItemViewFactory;
        }
        
        public ICollectionItemsView Create(int width, int height, int itemWidth, int itemHeight, int amount, CollectionItemViewOptions options)
        {
            // A new binding and pool are made per view, so cells sized for one view are never
            // reused by another.
            IDataViewBinding dataViewBinding = CreateBinding(itemWidth, itemHeight, amount, options);

            return new CollectionItemsView(_game, dataViewBinding, width, height, itemWidth, itemHeight);
        }

        /// <summary>
        /// The card templates this factory pools have no foreground setting, so the style is not
        /// applied to them.
        /// </summary>
        public ICollectionItemsView Create(int width, int height, int itemWidth, int itemHeight, int amount, CollectionItemViewOptions options, CollectionItemForegroundType foregroundType)
        {
            return Create(width, height, itemWidth, itemHeight, amount, options);
        }

        private IDataViewBinding CreateBinding(int itemWidth, int itemHeight, int amount, CollectionItemViewOptions options)
        {
            // The factory lambda captures this call's size and options, so every card the pool
            // creates matches this view; amount is passed to the pool together with the factory.
            var cardPool = new ObjectPool<IScrollItem>(() =>
            {
                // Card templates are always requested here, whatever the city's collection type.
                ICollectionItemTemplateView cardTemplate = _collectionItemViewFactory.CreateCollectionItemTemplateView(CollectionType.Card);
                cardTemplate.SetSize(itemWidth, itemHeight);
                cardTemplate.SetConfigOptions(options);
                return cardTemplate;
            }, amount);
            
            var cache = new UI.ModelView.PooledScrollItemCache();
            // The pool is registered under CollectionCardTemplateView, the same type the binding
            // maps CollectionItemViewModel to, which links view models to pooled cards.
            cache.RegisterPool<CollectionCardTemplateView>(cardPool);

            var binding = new UI.ModelView.DataViewBinding(cache);
            binding.Bind<CollectionItemViewModel, CollectionCardTemplateView>();
            return binding;
        }
    }
}
