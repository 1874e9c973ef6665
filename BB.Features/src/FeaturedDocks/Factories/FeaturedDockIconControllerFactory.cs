/*
 * Creates the controller for a featured dock icon. It chooses a controller type from the item's
 * type and hands construction to the create-controller command. Chef, Coloring, HiddenObjects,
 * Craft and PickCrab each get a dedicated controller. A fixed group of seven types gets the
 * lockable button controller, and every other type, City included, gets the plain button
 * controller. In every case the icon context is wrapped in a
 * FeaturedDockIconControllerBase.Parameters object and passed along with the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Commands;
using BB.Features.Chef.External.FeaturedDocks;
using BB.Features.Coloring.FeaturedDocks;
using BB.Features.HiddenObjects.FeaturedDocks;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Craft.FeaturedDocks;
using BB.Features.PickCrab.FeaturedDocks;
using Core;
using Monosyne.Scene.V3;
using Ioc;

namespace BB.Features.FeaturedDocks.Factories
{
    public class FeaturedDockIconControllerFactory : IFeaturedDockIconControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public FeaturedDockIconControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }
        
        /// <summary>
        /// Each branch awaits instead of returning the task directly, because Task&lt;T&gt; is not
        /// covariant. Only the awaited OperationResult of the concrete controller type can be
        /// returned as IOperationResult&lt;ControllerBase&gt;.
        /// </summary>
        public async Task<IOperationResult<ControllerBase>> CreateAsync(
            IViewContext viewContext,
            ContainerNode canvas,
            FeaturedDockIconContext iconContext,
            CancellationToken cancellationToken)
        {
            switch (iconContext.Item.Type)
            {
                case ItemType.Chef:
                    return await CreateInternalAsync<ChefFeaturedDockIconController>(viewContext, canvas, iconContext, cancellationToken);
                case ItemType.Coloring:
                    return await CreateInternalAsync<ColoringFeaturedDockIconController>(viewContext, canvas, iconContext, cancellationToken);
                case ItemType.HiddenObjects:
                    return await CreateInternalAsync<HiddenObjectsFeaturedDockIconController>(viewContext, canvas, iconContext, cancellationToken);
                case ItemType.Craft:
                    return await CreateInternalAsync<CraftFeaturedDockIconController>(viewContext, canvas, iconContext, cancellationToken);
                case ItemType.PickCrab:
                    return await CreateInternalAsync<PickCrabFeaturedDockIconController>(viewContext, canvas, iconContext, cancellationToken);
                case ItemType.Blast:
                case ItemType.MetaChallenge:
                case ItemType.PlayerTournament:
                case ItemType.ScratchCards:
                case ItemType.Dice:
                case ItemType.PickPack:
                case ItemType.Pvp:
                    return await CreateInternalAsync<LockableFeaturedDockIconButtonController>(viewContext, canvas, iconContext, cancellationToken);
                // Any ItemType not listed in a case above, including values added to the enum
                // later, gets the plain, non-lockable button controller.
                default:
                    return await CreateInternalAsync<FeaturedDockIconButtonController>(viewContext, canvas, iconContext, cancellationToken);
            }
        }

        /// <summary>
        /// The type constraint guarantees that every target controller derives from
        /// FeaturedDockIconControllerBase and so accepts its Parameters type. The view context, the
        /// canvas and the token are forwarded unchanged.
        /// </summary>
        private Task<OperationResult<TController>> CreateInternalAsync<TController>(IViewContext viewContext, ContainerNode canvas, FeaturedDockIconContext iconContext, CancellationToken cancellationToken) where TController : FeaturedDockIconControllerBase
        {
            var parameters = new FeaturedDockIconControllerBase.Parameters(iconContext);
            return _createControllerCommand.CreateControllerAsync<TController, FeaturedDockIconControllerBase.Parameters>(parameters, null, viewContext, canvas, null, cancellationToken);
        }
    }
}
