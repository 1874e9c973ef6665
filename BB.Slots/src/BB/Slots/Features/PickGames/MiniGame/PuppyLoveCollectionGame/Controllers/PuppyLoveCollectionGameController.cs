/*
 * Controller for the Puppy Love collection pick game, inheriting the whole collection-game flow.
 * It forwards every constructor dependency to the base unchanged, including the remote resource
 * loader, the int-keyed city facade factory and both repositories. Its one override makes each
 * round use PuppyLoveCollectionGameRoundController, which highlights newly won collection items.
 */
using BB.Assets.Download;
using BB.Commands;
using BB.Features.City;
using BB.Features.Feed;
using BB.Features.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Controllers;
using Core;
using System;
using System.Threading.Tasks;

namespace BB.Slots.Features.PickGames.MiniGame.PuppyLoveCollectionGame.Controllers
{
    internal class PuppyLoveCollectionGameController : CollectionGameController
    {
        public PuppyLoveCollectionGameController(PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory, ISpinWinsCollector spinWinsCollector,
            IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing, ICreateControllerCommand createControllerCommand, IRemoteResourceLoader remoteResourceLoader,
            Func<int, ICityFacade> cityFacadeFactory, IRewardsRepository rewardsRepository, ICityCollectionProgressDataRepository collectionProgressRepository)
            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand, remoteResourceLoader, cityFacadeFactory, rewardsRepository, collectionProgressRepository)
        {
        }

        /// <summary>
        /// Invoked by the base flow for each round view. Only the round controller type differs
        /// from the plain collection game.
        /// </summary>
        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
        {
            return CreateRoundControllerInternalAsync<PuppyLoveCollectionGameRoundController>(view);
        }
    }
}
