/*
 * Creates every view the featured-deck popup needs. The popup comes from a resource command at
 * high download priority. Tab buttons, page indicators and cards in three sizes come from prefab
 * paths given by the path provider and are built by the UI factory. Page views are constructed
 * directly. The popup's pools call the tab, indicator and card methods whenever they need new
 * instances.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Facelift.UserInterface.Featured.Common;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using Monosyne;

namespace BB.Features.Facelift.UserInterface.Featured.Deck.Views
{
    public class FeaturedDeckViewFactory : IFeaturedDeckViewFactory
    {
        private readonly Game _game;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IFeaturedDeckPathProvider _pathProvider;

        public FeaturedDeckViewFactory(Game game, ICreateResourceCommand createResourceCommand, IUiFactory uiFactory, IFeaturedDeckPathProvider pathProvider)
        {
            _game = game;
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _pathProvider = pathProvider;
        }

        public Task<OperationResult<IFeaturedDeckPopup>> CreatePopupAsync(CancellationToken token)
        {
            // The popup path is downloaded with high priority and CancellationToken.None, so the
            // token passed in does not reach the command.
            return _createResourceCommand.ExecuteAsync<IFeaturedDeckPopup>(_pathProvider.GetPopupPath(), DownloadSettings.WithHighPriority, CancellationToken.None);
        }

        public ITabButtonView CreateTabButton()
        {
            return _uiFactory.Create<ITabButtonView>(_pathProvider.GetTabPath(), true);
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
        /// Unlike the other views, a page view is created directly with the game instance and the
        /// card pool it draws item cards from.
        /// </summary>
        public IPageView CreatePageView(Size size, ICardTemplateObjectPool cardPool, IReadOnlyList<Item> items)
        {
            return new PageView(_game, size, cardPool, items);
        }

        public IPageIndicatorView CreatePageIndicator()
        {
            return _uiFactory.Create<IPageIndicatorView>(_pathProvider.GetPageIndicatorPath(), true);
        }

        /// <summary>
        /// Maps each card size to its prefab path and stamps the size onto the created card. For
        /// example, Medium loads the medium template path and sets TemplateSize to Medium. Any
        /// other enum value throws ArgumentOutOfRangeException before anything is created.
        /// </summary>
        private ICardView CreateCardInternal(CardInfo.Size cardSize)
        {
            string prefabPath;

            switch (cardSize)
            {
                case CardInfo.Size.Small:
                    prefabPath = _pathProvider.GetSmallCardTemplatePath();
                    break;
                case CardInfo.Size.Medium:
                    prefabPath = _pathProvider.GetMediumCardTemplatePath();
                    break;
                case CardInfo.Size.Large:
                    prefabPath = _pathProvider.GetLargeCardTemplatePath();
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(cardSize), cardSize, "Not supported card size");
            }

            var cardTemplate = _uiFactory.Create<ICardView>(prefabPath, true);
            cardTemplate.TemplateSize = cardSize;
            return cardTemplate;
        }
    }
}
