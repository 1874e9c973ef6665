/*
 * Base controller for mini pick-games that adds per-index behaviour. Music comes from the machine
 * sound model by game index, and CreateIndexedView builds the minigame.object view from the
 * indexed mini-game package for GameIndex.
 */
using BB.Commands;
using BB.Features.Feed;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Views;
using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Controllers
{
    internal class MiniPickGameController<TView> : PickGameController<TView> where TView : IMiniPickGameView
    {
        /// <summary>
        /// Virtual, so a subclass can choose the index used for the view. GetPickGameMusic reads
        /// Params.GameIndex directly, so an override here does not change the music.
        /// </summary>
        protected virtual int GameIndex => Params.GameIndex;
        
        public MiniPickGameController(PickGameParams parameters, ISlotUserSession userSession, ISlotViewsFactory slotViewsFactory, ISpinWinsCollector spinWinsCollector, IMachineSoundModel machineSoundModel, IFeedpostSharingCommand feedpostSharing, ICreateControllerCommand createControllerCommand) : base(parameters, userSession, slotViewsFactory, spinWinsCollector, machineSoundModel, feedpostSharing, createControllerCommand)
        {
        }

        protected override ISlotSound GetPickGameMusic()
        {
            return MachineSoundModel.GetMiniGameMusic(Params.GameIndex);
        }

        protected virtual TView CreateIndexedView()
        {
            return SlotViewsFactory.CreateAndInitialize<TView>(SlotPackages.IndexedMiniGame, "minigame.object", GameIndex);
        }
    }
}
