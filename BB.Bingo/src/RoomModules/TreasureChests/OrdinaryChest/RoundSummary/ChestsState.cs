/*
 * Concrete ordinary-chest summary state. All entering, reward and exit logic lives in
 * ChestsStateBase; this class supplies only the ordering value and the way the chest view is
 * loaded.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary
{
    internal class ChestsState : ChestsStateBase
    {
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;

        public ChestsState(ChestStateParameters parameters, IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IUiFactory uiFactory, IModsSummaryViewFactory modsSummaryViewFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers) : base(parameters,
            animationsFactory,
            uiFactory, itemsHandlers)
        {
            _modsSummaryViewFactory = modsSummaryViewFactory;
        }

        public override int Order => 71;

        /// <summary>
        /// Asks the mods summary view factory for the summary view registered under the Treasure
        /// modifier. The base's OnEnteringAsync handles the result and exits on cancellation.
        /// </summary>
        protected override Task<OperationResult<IChestPartialView>> LoadChestViewAsync(System.Threading.CancellationToken token)
        {
            return _modsSummaryViewFactory.GetSummaryViewAsync<IChestPartialView>(BingoModifiers.Treasure, token);
        }
    }
}
