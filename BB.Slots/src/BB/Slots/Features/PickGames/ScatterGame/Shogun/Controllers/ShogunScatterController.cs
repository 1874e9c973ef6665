/*
 * Runs the Shogun scatter pick game on top of the shared pick-game controller and adds two hooks.
 * Before each round is toggled, the view reshuffles the icons on that round's buttons. Each round
 * is then driven by a ShogunScatterRoundController created through the shared internal factory.
 */
using System;
using System.Threading.Tasks;

using Core;

using BB.Features.Feed;

using BB.Commands;

using BB.Slots.Common.Data;
using BB.Slots.Common.Views;
using BB.Slots.Common.Sounds;

using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Views;

using BB.Slots.Features.PickGames.ScatterGame.Shogun.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Shogun.Controllers
{
    internal class ShogunScatterController : PickGameController<IShogunScatterView>
    {
        public ShogunScatterController(PickGameParams parameters,
            ISlotUserSession userSession,
            ISlotViewsFactory slotViewsFactory,
            ISpinWinsCollector spinWinsCollector,
            IMachineSoundModel machineSoundModel,
            IFeedpostSharingCommand feedpostSharing,
            ICreateControllerCommand createControllerCommand)
            : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
        }

        protected override Task ToggleRoundAsync(IPickGameRoundView round)
        {
            // The shuffle runs before the base toggle, so the icons are already set when the base
            // toggle runs.
            View.CustomizeButtons(round.Model.Index);
            return base.ToggleRoundAsync(round);
        }

        protected override Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view) =>
            CreateRoundControllerInternalAsync<ShogunScatterRoundController>(view);
    }
}
