/*
 * Whodunit round controller that inherits the Shogun round rules and also tracks which button held
 * the playable item. The index is captured as item views are created. It is sent to the view when
 * the round finishes and carried in the round's completed result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using BB.Commands;

using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;

using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;

using BB.Slots.Features.PickGames.ScatterGame.Whodunit.Controllers.Results;
using BB.Slots.Features.PickGames.ScatterGame.Whodunit.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Whodunit.Controllers
{
    using Slots.Features.PickGames.ScatterGame.Shogun.Controllers;

    internal class WhodunitScatterRoundController : ShogunScatterRoundController
    {
        /// <summary>
        /// Button index of the most recent playable item; it stays 0 if no playable item view is
        /// created in this round.
        /// </summary>
        private int _lastItemIndex;

        public WhodunitScatterRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder, IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api) 
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
        {
        }

        /// <summary>
        /// The winning item is marked on the view before the base finish runs. The cast requires
        /// the game view to implement IWhodunitScatterView.
        /// </summary>
        protected override Task FinishRoundAsync()
        {
            ((IWhodunitScatterView)GameView).SetWinningItem(Params.RoundModel.Index, _lastItemIndex);
            return base.FinishRoundAsync();
        }

        protected override IPickItemView CreateItemView(IPickButtonView button, PickItemModel model)
        {
            if (model.IsPlayable)
            {
                // If several playable items are created, the last one's button index is the one
                // kept.
                _lastItemIndex = RoundView.ButtonsBundle.IndexOf(button);
            }
            return base.CreateItemView(button, model);
        }
        
        protected override PickGameRoundCompletedResult FormResult()
        {
            return new WhodunitRoundCompletedResult(this, PickResult, PreviousIndicatorData, CurrentState, IsShareAvailable(), 
                _lastItemIndex);
        }
    }
}
