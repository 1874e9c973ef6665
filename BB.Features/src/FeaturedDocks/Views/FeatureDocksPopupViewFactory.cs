/*
 * Builds the views the featured docks popup needs. Tab buttons and page indicators come straight
 * from the UI factory by interface type. Card templates are created from a layout path that the
 * path resolver picks for each size. Page views are constructed directly with the game instance.
 * The three size-specific card methods all go through one private helper, which records the size
 * on the created view so the size stays with the template.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using Monosyne;

namespace BB.Features.FeaturedDocks.Views
{
    public class FeatureDocksPopupViewFactory : IFeatureDocksPopupViewFactory
    {
        private readonly Game _game;
        private readonly IUiFactory _uiFactory;
        private readonly IFeaturedDocksPathResolver _pathResolver;

        public FeatureDocksPopupViewFactory(Game game, IUiFactory uiFactory, IFeaturedDocksPathResolver pathResolver)
        {
            _game = game;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
        }

        public ITabButtonView CreateTabButton()
        {
            return _uiFactory.Create<ITabButtonView>();
        }

        public ICardView CreateSmallCardTemplate()
        {
            return CreateCardInternal(CardInfo.Size.Small);
        }

        public ICardView CreateMediumCardTemplate()
        {
            return CreateCardInternal(CardInfo.Size.Medium);
        }

        public ICardView CreateLargeCardTemplate()
        {
            return CreateCardInternal(CardInfo.Size.Large);
        }

        /// <summary>
        /// The page view gets its cards from the pool passed in rather than from this factory, and
        /// it is laid out within the given size.
        /// </summary>
        public IPageView CreatePageView(Size size, ICardTemplateObjectPool cardPool, IReadOnlyList<Item> items)
        {
            return new PageView(_game, size, cardPool, items);
        }

        public IPageIndicatorView CreatePageIndicator()
        {
            return _uiFactory.Create<IPageIndicatorView>();
        }

        /// <summary>
        /// Maps each card size to its own resolver call, asks the UI factory for a card view at
        /// that path, and tags the view with the requested size.
        /// </summary>
        private ICardView CreateCardInternal(CardInfo.Size cardSize)
        {
            string path;
            switch (cardSize)
            {
                case CardInfo.Size.Small:
                    path = _pathResolver.ResolveCardTemplateSmallViewPath();
                    break;
                case CardInfo.Size.Medium:
                    path = _pathResolver.ResolveCardTemplateMediumViewPath();
                    break;
                case CardInfo.Size.Large:
                    path = _pathResolver.ResolveCardTemplateLargeViewPath();
                    break;
                // Only Small, Medium and Large are handled; any other enum value throws instead of
                // asking the UI factory for a view with no path.
                default: throw new ArgumentOutOfRangeException(nameof(cardSize), cardSize, "Not supported card size");
            }
            var result = _uiFactory.Create<ICardView>(path);
            // The view keeps the size it was built for, so a card created through
            // CreateSmallCardTemplate reports Small.
            result.TemplateSize = cardSize;
            return result;
        }
    }
}
