/*
 * Builds a collection-item background view through the UI factory. It adds an "x" count label when
 * more than one item is shown, can hide the item background, and then hands over the factory that
 * creates the inner content.
 */
using System;
using Monosyne;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.CollectionItemBackground
{
    internal class CollectionBackgroundViewFactory : ICollectionBackgroundViewFactory
    {
        private readonly BB.Assets.IUiFactory _uiFactory;

        public CollectionBackgroundViewFactory(BB.Assets.IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public ICollectionItemBackgroundView Create(long amount, Func<Size, BB.Assets.IContentView> innerViewFactory, 
            bool hideBackground = false)
        {
            var view = _uiFactory.Create<ICollectionItemBackgroundView>(true);
            // An amount of 1 or less gets no label at all, while an amount of 3 shows "x3".
            if (amount > 1) view.SetDescription($"x{amount}");
            if (hideBackground)view.HideItemBackground();
            view.SetInnerViewFactory(innerViewFactory);
            return view;
        }
    }
}
