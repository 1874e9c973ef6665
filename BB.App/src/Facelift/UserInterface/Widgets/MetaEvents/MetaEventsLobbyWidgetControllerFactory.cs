/*
 * Creates the lobby icon controller that matches a featured meta event's type. The public method
 * switches on the type and calls a generic helper with the matching controller class. The helper
 * asks the create-controller command for that controller, with the featured model as its argument
 * and the widget container as its root node. It then turns the typed result into
 * OperationResult<ControllerBase>, so every case returns the same type, and a type without a case
 * throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Blast;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Coloring;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Craft;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Dice;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.HiddenObjects;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.MetaChallenge;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.PickCrab;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.PickPack;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.PlayerTournament;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.Pvp;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents.ScratchCards;
using BB.Commands;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    public class MetaEventsLobbyWidgetControllerFactory : IMetaEventsLobbyWidgetControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public MetaEventsLobbyWidgetControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// Not async: the task comes straight from the helper, and an unknown type throws from this
        /// call itself rather than through the returned task.
        /// </summary>
        public Task<OperationResult<ControllerBase>> CreateControllerAsync(FeaturedMetaEventModel featuredModel, ContainerNode widgetContainer, CancellationToken token)
        {
            switch (featuredModel.Type)
            {
                // Each supported type maps to one controller class; a type with no case here falls
                // into default and throws ArgumentOutOfRangeException.
                case MetaEventTypes.Dice:
                    return CreateControllerAsync<DiceMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.MetaChallenge:
                    return CreateControllerAsync<MetaChallengeEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.PlayerTournament:
                    return CreateControllerAsync<PlayerTournamentMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.ScratchCards:
                    return CreateControllerAsync<ScratchCardsMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.Blast:
                    return CreateControllerAsync<BlastMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.Coloring:
                    return CreateControllerAsync<ColoringMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.Craft:
                    return CreateControllerAsync<CraftMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.HiddenObjects:
                    return CreateControllerAsync<HiddenObjectsMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.PickPack:
                    return CreateControllerAsync<PickPackMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.PickCrab:
                    return CreateControllerAsync<PickCrabMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                case MetaEventTypes.Pvp:
                    return CreateControllerAsync<PvpMetaEventsIconController>(featuredModel, widgetContainer, token);
                
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// TController fixes which class the command builds; the constraint only requires it to be
        /// a ControllerBase.
        /// </summary>
        private Task<OperationResult<ControllerBase>> CreateControllerAsync<TController>(
            FeaturedMetaEventModel featuredModel,
            ContainerNode widgetContainer,
            CancellationToken token)
            where TController : ControllerBase
        {
            // The token is passed to both the creation and the conversion, so cancellation applies
            // to each step.
            return _createControllerCommand
                .CreateControllerAsync<TController, FeaturedMetaEventModel>(featuredModel, rootNode: widgetContainer, token: token)
                .AsCovariantSafeAsync<ControllerBase, TController>(token);
        }
    }
}
