/*
 * Chooses the action handlers for a Chef feature banner. Create looks at the banner's first Link
 * or GameLink component. If following that link should leave Chef, it returns two close handlers
 * built by the injected factory for the given controller, one for Link and one for GameLink
 * actions. Otherwise it returns an array holding only the injected banner link handler.
 */
using System;
using System.Linq;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    internal class ChefBannerActionHandlersFactory : IChefBannerActionHandlersFactory
    {
        private readonly IChefBannerLinkActionHandler _chefBannerLinkActionHandler;
        private readonly Func<ControllerBase, ActionType, IChefCloseActionHandler> _chefCloseActionHandlerFactory;
        
        public ChefBannerActionHandlersFactory(IChefBannerLinkActionHandler chefBannerLinkActionHandler, Func<ControllerBase, ActionType, IChefCloseActionHandler> chefCloseActionHandlerFactory)
        {
            _chefBannerLinkActionHandler = chefBannerLinkActionHandler;
            _chefCloseActionHandlerFactory = chefCloseActionHandlerFactory;
        }

        public IComponentActionHandler[] Create(ControllerBase controller, FeatureModel model)
        {
            if (ShouldCloseChefOnOpeningBannerFeature(model))
            {
                return new IComponentActionHandler[]
                {
                    _chefCloseActionHandlerFactory(controller, ActionType.Link),
                    _chefCloseActionHandlerFactory(controller, ActionType.GameLink)
                };
            }

            return new IComponentActionHandler[]
            {
                _chefBannerLinkActionHandler
            };
        }

        private static bool ShouldCloseChefOnOpeningBannerFeature(FeatureModel featureModel)
        {
            // Only the first component whose action is Link or GameLink counts, so later link
            // components are ignored. A banner with no such component keeps Chef open.
            var linkComponent = featureModel.Components.FirstOrDefault(f => f.Action.Type.In(ActionType.Link, ActionType.GameLink));
            if (linkComponent == null)
            {
                return false;
            }
            
            switch (linkComponent.Action.Type)
            {
                // A plain Link always closes Chef.
                case ActionType.Link:
                {
                    return true;
                }
                case ActionType.GameLink:
                {
                    var actualLink = (GameLinkAction) linkComponent.Action; 
                    // The raw link text city closes Chef before the parsed link type is checked.
                    if (actualLink.RawLink == "city")
                    {
                        return true;
                    }
                    
                    // GameLinks to Chef, Inventory, CookingTable or PlayerTournament also close
                    // Chef; any other link type breaks out and returns false.
                    switch (actualLink.Link)
                    {
                        case LinkType.Chef:
                        case LinkType.Inventory:
                        case LinkType.CookingTable:
                        case LinkType.PlayerTournament:
                        {
                            return true;
                        }
                    }

                    break;
                }
            }

            return false;
        }
    }
}
