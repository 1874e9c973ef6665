using System.Threading.Tasks;
using LORNEREX.Commands;
using LORNEREX.Features.Feed;
using LORNEREX.Slots.Common.Data;
using LORNEREX.Slots.Common.Sounds;
using LORNEREX.Slots.Common.Views;
using LORNEREX.Slots.Features.PickGames.Common.Controllers;
using LORNEREX.Slots.Features.PickGames.Common.Controllers.Results;
using LORNEREX.Slots.Features.PickGames.Common.Views;
using LORNEREX.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views;
using Core;

namespace LORNEREX.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Controllers
{
    /// <summary>
    /// Top-level Penguin Cocktail scatter controller; only customises which round controller runs
    /// each round.
    /// </summary>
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
        /// Every round uses the Penguin Cocktail round controller; the shared base handles creation
        /// and result wrapping.
        /// </summary>
        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
            => CreateRoundControllerInternalAsync<PenguinCocktailScatterRoundController>(view);
    }
}
