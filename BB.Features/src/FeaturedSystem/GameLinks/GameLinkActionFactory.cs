/*
 * Builds GameLink actions for components. The component data must name a scene; the converter then
 * turns the asset and scene into the action. If the action's data supports it, that data receives
 * the building component as its featured-system context.
 */
using System;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;

namespace BB.Features.FeaturedSystem.GameLinks
{
    internal class GameLinkActionFactory : IComponentActionFactory
    {
        private readonly IGameLinkActionConverter _gameLinkActionConverter;
        
        public GameLinkActionFactory(IGameLinkActionConverter gameLinkActionConverter)
        {
            _gameLinkActionConverter = gameLinkActionConverter;
        }

        public ActionType SupportedActionType => ActionType.GameLink;

        public ActionModel Create(ComponentModel buildingComponent, ComponentDataDto componentDataDto,
            ComponentModel parentComponent)
        {
            // A null or empty scene fails fast with a ComponentActionException naming the
            // component type.
            if (componentDataDto.scene.IsNullOrEmpty())
                throw new ComponentActionException(buildingComponent.Type, ActionType.GameLink, "Game link type is not defined!");

            var gameLinkAction = _gameLinkActionConverter.Convert(componentDataDto.asset, componentDataDto.scene);
            if (gameLinkAction.Data is IFeaturedSystemLinkActionData actionData)
                actionData.SetFeaturedSystemContext(buildingComponent);
            
            return gameLinkAction;
        }
    }
}
