/*
 * Registers the game controller as the selection game for the MiniGame module of game 962, with
 * IMiniPickGameData as the data type it receives.
 */
using BB.Controllers;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.PickGames.MiniGame.Common;
using BB.Slots.Features.SelectionGames.Info;
using BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Controllers;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Info
{
    internal class PuppyLoveSelectionGamesFactory : AbstractSelectionGameFactory
    {
        public PuppyLoveSelectionGamesFactory(ISlotUserSession slotSession, IControllerFactory controllerFactory) : base(slotSession, controllerFactory)
        {
        }

        protected override void RegisterGames()
        {
            RegisterSelectionGame<PuppyLoveGameController, IMiniPickGameData>(SlotModule.MiniGame, 962, 1);
        }
    }
}
