/*
 * Hands out card views from three pools, one per template size, and keeps the shared click handler
 * attached only while a view is taken. TakeOne maps the requested size to a pool and subscribes
 * the handler. Return unsubscribes it and routes the view back by the view's own TemplateSize.
 * Dispose releases all three pools.
 */
using System;
using BB.Features.FeaturedDocks.Models;
using Core.Events;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal class CardTemplateObjectPool : ICardTemplateObjectPool, IDisposable
    {
        private readonly ObjectPool<ICardView> _smallCardsPool;
        private readonly ObjectPool<ICardView> _mediumCardsPool;
        private readonly ObjectPool<ICardView> _largeCardsPool;
        /// <summary>
        /// Subscribed on each TakeOne and removed on each Return, so a view reused from a pool does
        /// not carry the handler twice.
        /// </summary>
        private readonly Action<Item> _clickedEventHandler;

        public CardTemplateObjectPool(Func<ICardView> smallCardsFactory, Func<ICardView> mediumCardsFactory, Func<ICardView> largeCardsFactory, Action<Item> clickedEventHandler)
        {
            _smallCardsPool = new ObjectPool<ICardView>(smallCardsFactory, 6);
            _mediumCardsPool = new ObjectPool<ICardView>(mediumCardsFactory, 1);
            _largeCardsPool = new ObjectPool<ICardView>(largeCardsFactory, 1);
            _clickedEventHandler = clickedEventHandler;
        }

        public ICardView TakeOne(CardInfo.Size size)
        {
            ICardView result;
            switch (size)
            {
                // Unknown falls back to a small card, and FullPage shares the large pool.
                case CardInfo.Size.Unknown:
                case CardInfo.Size.Small:
                    result = _smallCardsPool.TakeOne();
                    break;

                case CardInfo.Size.Medium:
                    result = _mediumCardsPool.TakeOne();
                    break;

                case CardInfo.Size.Large:
                case CardInfo.Size.FullPage:
                    result = _largeCardsPool.TakeOne();
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"Cannot create card of size {size}");
            }

            result.Clicked += _clickedEventHandler;
            return result;
        }

        /// <summary>
        /// The pool is chosen from the view's TemplateSize, not from the size it was requested
        /// with. Only Small, Medium and Large are accepted, and the handler is removed before any
        /// exception is thrown.
        /// </summary>
        public void Return(ICardView cardView)
        {
            cardView.Clicked -= _clickedEventHandler;
            switch (cardView.TemplateSize)
            {
                case CardInfo.Size.Small:
                    _smallCardsPool.Return(cardView);
                    break;

                case CardInfo.Size.Medium:
                    _mediumCardsPool.Return(cardView);
                    break;

                case CardInfo.Size.Large:
                    _largeCardsPool.Return(cardView);
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"Cannot return card view of type {cardView.TemplateSize} to the pool");
            }
        }

        public void Dispose()
        {
            _smallCardsPool.Dispose();
            _mediumCardsPool.Dispose();
            _largeCardsPool.Dispose();
        }
    }
}
