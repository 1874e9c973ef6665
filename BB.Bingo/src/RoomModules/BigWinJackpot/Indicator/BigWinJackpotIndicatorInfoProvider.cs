/*
 * Keeps one linear value model per mode and extrapolates the shown jackpot as value plus rate
 * times elapsed seconds, with one mode marked active for GetValue. Server snapshots don't
 * overwrite the display directly: UpdateModeData keeps the current shown value and adjusts the
 * rate, so the display drifts toward the server figure. ResetModeData replaces the model outright
 * after a win.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator
{
    internal class BigWinJackpotIndicatorInfoProvider : IBigWinJackpotIndicatorInfoProvider
    {
        /// <summary>
        /// Per-mode models, created on the first UpdateModeData or ResetModeData for that mode.
        /// </summary>
        private readonly Dictionary<int, BigWinJackpotIndicatorAnimationModel> _animationModels;
        private BigWinJackpotIndicatorAnimationModel _activeAnimationModel;

        public BigWinJackpotIndicatorInfoProvider()
        {
            _animationModels = new Dictionary<int, BigWinJackpotIndicatorAnimationModel>();
        }
        
        public bool IsActive => _activeAnimationModel != null;
        /// <summary>
        /// Throws KeyNotFoundException if no data has been recorded for the mode.
        /// </summary>
        public void Activate(int modId)
        {
            _activeAnimationModel = _animationModels[modId];
        }

        public void Deactivate()
        {
            _activeAnimationModel = null;
        }

        /// <summary>
        /// A snapshot with an unchanged timestamp is ignored. The new rate is the server rate minus
        /// the gap between the shown and server values, spread over the seconds between server
        /// timestamps. Example: rate 2/s, snapshots 10 s apart, shown 1010 against server 1000
        /// gives 2 - 10/10 = 1. A result at or below 0.01 becomes 0.01, and the rate is capped so
        /// the value can't pass maxValue within one interval, then kept at 0 or more.
        /// </summary>
        public void UpdateModeData(int modeId, BigWinJackpotIndicatorModeModel modeModel, DateTime time, int maxValue)
        {
            if (_animationModels.TryGetValue(modeId, out var data))
            {
                if (data.LastUpdate != modeModel.Timestamp)
                {
                    const float MinRate = 0.01f;
                    var rate = MinRate;
                    var timeDelta = modeModel.Timestamp - data.LastUpdate;
                    data.LastUpdate = modeModel.Timestamp;
                    //Step 1. Get actual value from visual model
                    var currentValue = GetModelValue(ServerTime.Now, data.RotationModel);
                    //Step 2. Get difference against received model
                    var valueDelta = currentValue- GetModelValue(ServerTime.Now, modeModel);
                    //Step 3. Calculate new rate
                    var calculatedRate = modeModel.Rate - valueDelta / (float)timeDelta.TotalSeconds;
                    if (calculatedRate > MinRate)
                    {
                        rate = calculatedRate;
                    }
                    //Step 4. Calculate max possible rate
                    var maxPossibleRate = (maxValue - currentValue) / (float)timeDelta.TotalSeconds;
                    //Step 5. Restrict to value between minimal and max possible rates 
                    rate = Math.Max(0f, Math.Min(rate, maxPossibleRate));
                    
                    // The model is rebased at the shown value, so the display never jumps and only
                    // its slope changes.
                    data.RotationModel.Value = currentValue;
                    data.RotationModel.Rate = rate;
                    data.RotationModel.Timestamp = time;
                }
            }
            else
            {
                _animationModels.Add(modeId, new BigWinJackpotIndicatorAnimationModel(modeModel));
            }
        }

        /// <summary>
        /// Overwrites value and rate. With isActive, the model is anchored at now, so the display
        /// starts exactly at the reset value; otherwise it is anchored at the server timestamp and
        /// already includes the growth since then. LastUpdate takes the server timestamp, so the
        /// next snapshot measures its interval from it.
        /// </summary>
        public void ResetModeData(int modeId, BigWinJackpotIndicatorModeModel modeModel, bool isActive)
        {
            if (_animationModels.TryGetValue(modeId, out var data))
            {
                data.RotationModel.Value = modeModel.Value;
                data.RotationModel.Rate = modeModel.Rate;
                data.RotationModel.Timestamp = isActive ? ServerTime.Now : modeModel.Timestamp;
                data.LastUpdate = modeModel.Timestamp;
            }
            else
            {
                _animationModels.Add(modeId, new BigWinJackpotIndicatorAnimationModel(modeModel));
            }
        }

        /// <summary>
        /// Needs an active mode, so call it only while IsActive is true.
        /// </summary>
        public float GetValue(DateTime time)
        {
            return GetModelValue(time, _activeAnimationModel.RotationModel);
        }

        /// <summary>
        /// A time before the model's timestamp counts as zero elapsed, so the result never drops
        /// below Value when Rate is not negative.
        /// </summary>
        private static float GetModelValue(DateTime time, BigWinJackpotIndicatorModeModel model)
        {
            var diffSec = Math.Max(0, (time - model.Timestamp).TotalSeconds);
            return (float)diffSec * model.Rate + model.Value;
        }
    }
}
