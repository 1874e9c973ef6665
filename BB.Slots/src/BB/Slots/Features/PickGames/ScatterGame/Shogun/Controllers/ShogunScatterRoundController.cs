/*
 * Round controller for the Shogun scatter game that narrows two base rules: how buttons are
 * disabled and when sharing is offered.
 */
using System;

using BB.Commands;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;

using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;

using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Shogun.Controllers
{
    internal class ShogunScatterRoundController : PickGameRoundController
    {
        public ShogunScatterRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder, IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api)
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
        {
        }

        protected override void DisableAllButtons()
        {
            // Only buttons still in the Enabled state are disabled; buttons in any other state
            // keep it.
            foreach(var button in RoundView.ButtonsBundle.GetButtons(PickButtonState.Enabled))
            {
                button.Disable(false);
            }
        }

        /// <summary>
        /// Sharing is offered only when the last pick's action is Advance and the base rule also
        /// allows it.
        /// </summary>
        protected override bool IsShareAvailable() =>
            CurrentState.LastPick.Action == PickAction.Advance && base.IsShareAvailable();
    }
}
