/*
 * Lays out a page of cards in columns and centres them horizontally. Each item takes a card of its
 * size from the pool. Cards stack downward in the current column, open a new column to the right
 * when the column is full, and go back to the pool when neither fits. Each card's views are spread
 * by index over four shared layer containers. Disposal detaches the placed cards' views and
 * returns the cards to the pool.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using BB.Utils;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal class PageView : ContentViewBase, IPageView
    {
        /// <summary>
        /// A card's i-th view goes into container i, so a card may have at most this many views.
        /// </summary>
        private const int LayersCount = 4;

        private readonly ICardTemplateObjectPool _cardViewsPool;
        private readonly IReadOnlyList<Item> _items;

        private readonly ContainerNode _content;
        private readonly ContainerNode[] _itemContainers;
        private readonly List<ICardView> _cards;

        private int _xOffset;
        private int _yOffset;

        private int _previousWidth;

        public PageView(Game game, Size size, ICardTemplateObjectPool cardViewsPool, IReadOnlyList<Item> items)
        {
            _cardViewsPool = cardViewsPool;
            _items = items;

            _content = new ContainerNode(game) { BoundingRect = new Rectangle(size) };

            _itemContainers = new ContainerNode[LayersCount];

            for (var i = 0; i < _itemContainers.Length; i++)
            {
                var container = new ContainerNode(game);

                _itemContainers[i] = container;
                _content.AddChild(container);
                _content.AddOwnership(container);
            }

            _cards = new List<ICardView>(_items.Count);
            InitializeCards();
        }

        public override ContainerNode Content => _content;

        public IReadOnlyList<ICardView> Cards => _cards;

        protected override void OnDispose()
        {
            foreach (var cardView in _cards)
                RemoveCardView(cardView);

            _cards.Clear();
        }

        private void InitializeCards()
        {
            var availableSize = Content.BoundingRect.Size();

            foreach (var item in _items)
            {
                var cardView = _cardViewsPool.TakeOne(item.Size);
                cardView.SetItem(item);
 
                if (_xOffset + cardView.Size.Width <= availableSize.Width &&
                    _yOffset + cardView.Size.Height <= availableSize.Height)
                {
                    AddCardView(cardView, _xOffset, _yOffset);
                    _cards.Add(cardView);
                }
                else if (_xOffset + _previousWidth + cardView.Size.Width <= availableSize.Width &&
                         cardView.Size.Height <= availableSize.Height)
                {
                    // A new column starts after the width of the last placed card. Example: in a
                    // 300x200 area with 100x100 cards, the first two sit at (0,0) and (0,100), and
                    // the third fails the height test and lands at (100,0).
                    _xOffset += _previousWidth;
                    _yOffset = 0;
                    AddCardView(cardView, _xOffset, _yOffset);
                    _cards.Add(cardView);
                }
                else
                {   
                    // A card that fits neither way never enters _cards; later items are still
                    // tried.
                    RemoveCardView(cardView); 
                }
            }

            foreach (var container in _itemContainers)
            {
                 // Shifts every layer right by half the unused width; with six such cards the last
                 // column ends at 300, giving 0.
                 container.TransformModel.Position = new Vector2D((Content.BoundingRect.Width - _xOffset - _previousWidth) >> 1, 0);
            }
        }

        private void AddCardView(ICardView cardView, int xOffset, int yOffset)
        {
            cardView.Views.ForEach((v, i) => _itemContainers[i].AddChild(v));

            cardView.SetPosition(xOffset, yOffset);

            _yOffset += cardView.Size.Height;
            _previousWidth = cardView.Size.Width;    
        }

        private void RemoveCardView(ICardView cardView)
        {
            cardView.Views.ForEach(v => v.RemoveFromParentSafe());
            _cardViewsPool.Return(cardView);
        }
    }
}
