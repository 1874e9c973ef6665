/*
 * Round controller for the Zalno Ria Cove scatter game. It keeps the base pick-game round flow and
 * only hands the creation of each pick item view to an injected IPickItemViewFactory, which picks
 * the view type from the item model.
 */
using BB.Commands;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Factories;

namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Controllers
{
    internal class ZalnoRiaCoveScatterRoundController : PickGameRoundController
    {
        protected readonly IPickItemViewFactory PickItemViewFactory;

        public ZalnoRiaCoveScatterRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder, IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api, IPickItemViewFactory pickItemViewFactory)
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
        {
            PickItemViewFactory = pickItemViewFactory;
        }

        /// <summary>
        /// Called by the base round controller for each pick button. The factory decides whether
        /// the item needs the collection reward view.
        /// </summary>
        protected override IPickItemView CreateItemView(IPickButtonView button, PickItemModel model)
        {
            return PickItemViewFactory.Create(button, model);
        }
    }
}
