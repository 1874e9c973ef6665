/*
 * Plays one wheel bonus round: the wheel is set half a sector in, the player presses spin, and the
 * wheel turns until it stops on the winning sector, after which the multiplier and total win are
 * shown. The sector geometry is computed once in the constructor from the round's item count and
 * given to the rotation executor. Sector views are looked up by each pick's PickId.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Core.Utils;

using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using BB.Controllers;

using BB.Features.Utils.Wheel;

using BB.Commands;

using BB.Slots.Common.Data;
using BB.Slots.Common.Networking;

using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;

using BB.Slots.Features.PickGames.WheelBonus.Common.Utils;
using BB.Slots.Features.PickGames.WheelBonus.Common.Views;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Controllers
{
    internal class WheelBonusRoundController : PickGameRoundController
    {
        private readonly int _sectorAngle;
        private readonly int[] _delimeterAngles;
        private readonly IWheelBonusRoundView _wheelRoundView;
        private readonly IWheelBonusGameView _wheelGameView;
        private readonly WheelRotationExecutor _rotationExecutor;

        public WheelBonusRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder, IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api) 
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api)
        {
            var sectorsCount = parameters.RoundModel.ItemsCount;
            // This is integer division, so 8 items give 45 degrees per sector. A round with zero
            // items throws DivideByZeroException.
            _sectorAngle = 360 / sectorsCount;
            _wheelRoundView = (IWheelBonusRoundView)RoundView;
            _wheelGameView = (IWheelBonusGameView)GameView;
            _rotationExecutor = new WheelBonusRotationExecutor(_wheelRoundView.Wheel, RoundView.Container.FramePulse, RoundView.Container.Game.Random,
                _wheelRoundView.TickSound);
            // The table has one entry per sector plus a closing 0; for 8 sectors it is 360, 315,
            // 270, 225, 180, 135, 90, 45, 0.
            _delimeterAngles = new int[sectorsCount + 1];
            for(var i = 0; i < sectorsCount; i++)
            {
                _delimeterAngles[i] = 360 - _sectorAngle * i;
            }
            _delimeterAngles[sectorsCount] = 0;
        }

        protected override Task PrepareRoundAsync()
        {
            // The wheel starts half a sector round, which is 22.5 degrees for 8 sectors.
            _wheelRoundView.Wheel.TransformModel.Angle = _sectorAngle / 2f;
            // Each pick's model is bound to its sector through an item view that is disposed at
            // once; no item view is kept.
            foreach(var pick in Params.RoundModel.Picks)
            {
                var item = CreateItemView(pick);
                item.Dispose();
            }
            return base.PrepareRoundAsync();
        }

        protected override async Task PlayRoundAsync()
        {
            // Waits for the first click on the spin button; if StopToken fires first, the result
            // is cancelled.
            var spinResult = await TaskUtils.OperationResultFromEvent(a => _wheelRoundView.SpinButton.Clicked += a, a => _wheelRoundView.SpinButton.Clicked -= a, StopToken);
            // A cancellation completes the round as cancelled and skips the spin.
            if(spinResult.IsCancelled)
            {
                Complete(new PickGameRoundCanceledResult(this));
                return;
            }
            // The converter sorts the playable pick to the front, so First() returns the winning
            // pick.
            var item = Params.RoundModel.Picks.First();
            var itemView = CreateItemView(item);

            // Hiding the controls and the pick flow run concurrently, and the round waits for both
            // to finish.
            await Task.WhenAll(_wheelRoundView.HideControlsAsync(), CreatePickFlow(item.PickId, itemView).Run());
        }

        protected override async Task AnimatePickAsync(IPickItemView item)
        {
            await _rotationExecutor.RotateAsync(new WheelRotationExecutor.Parameters
            {
                JumpToMiddle = true,
                StartDelayMs = 1000,
                StopDelay = 1500,
                WinnerSectorId = item.Model.PickId,
                SectorsAngles = _delimeterAngles
            });

            //Show win sector effect
            var multiplier = item.Model.Rewards[PickGameRewardType.Multiplier].DisplayAmount;
            // The multiplier lookup above throws if the winning pick has no Multiplier reward,
            // which the converter drops when item data is missing or the multiplier is not
            // positive. A multiplier of 10 or more passes true to the sector animation.
            await _wheelRoundView.AnimateWinSectorAsync(multiplier >= 10);
            _wheelGameView.SetMultiplier(multiplier);
            // The total win is the bet times the multiplier: a bet of 500 with multiplier 3 shows
            // 1500.
            _wheelGameView.SetTotalWin(Params.GameModel.TotalBet * multiplier);
        }

        /// <summary>
        /// Only the outro is shown; base.FinishRoundAsync is not called.
        /// </summary>
        protected override async Task FinishRoundAsync()
        {
            await ShowOutroAsync();
        }

        private IWheelBonusItemView CreateItemView(PickItemModel model)
        {
            return (IWheelBonusItemView)new WheelBonusItemView(_wheelRoundView.Sectors[model.PickId]).WithModel(model);
        }
    }
}
