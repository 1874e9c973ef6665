/*
 * Game-level controller for the penguin cocktail scatter pick game. It adds nothing beyond handing
 * its dependencies to the base pick game controller. Whenever the base needs a round controller,
 * it has the shared internal helper build a PenguinCocktailScatterRoundController for the given
 * round view.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Feed;
using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views;
using Core;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Controllers
{
    internal class PenguinCocktailScatterController
        : PickGameController<IPenguinCocktailScatterView>
    {
        public PenguinCocktailScatterController(PickGameParams parameters, ISlotUserSession userSession,
            ISlotViewsFactory slotViewsFactory, ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel,
            IFeedpostSharingCommand feedpostSharing, ICreateControllerCommand createControllerCommand)
            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel,
                feedpostSharing, createControllerCommand)
        {
        }

        /// <summary>
        /// The round's outcome is returned as an operation result carrying the base round result
        /// type.
        /// </summary>
        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
            => CreateRoundControllerInternalAsync<PenguinCocktailScatterRoundController>(view);
    }
}
