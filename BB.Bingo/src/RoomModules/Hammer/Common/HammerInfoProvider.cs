/*
 * Holds the hammer module's state for a room and rebuilds it from each city modules payload passed
 * to Collect. The info model comes from the payload's init block, the minigame model from its
 * summary block, and the round model is rebuilt each time from the payload together with the
 * previous round model. Once a stored info model is in hidden mode, later payloads are ignored and
 * the module reports itself inactive. UpdateBadgeValue writes into the current round model's
 * progress bar and then raises BadgeDataUpdate.
 */
using System;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.Hammer.Common
{
    internal class HammerInfoProvider : IHammerInfoProvider, IModuleCollector
    {
        public HammerInfoModel InfoModel { get; private set; }

        public HammerRoundModel RoundModel { get; private set; }

        public HammerMinigameModel MinigameModel { get; private set; }

        public bool EggFilling => MinigameModel != null && MinigameModel.FlamesCount > 0;

        public bool IsActive => InfoModel != null && !InfoModel.IsHiddenMode;

        public string SkinName => InfoModel.SkinName;

        public string Id => "hammer";

        public ModuleType Type => ModuleType.PlugIn;

        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check even when nobody
        /// has subscribed.
        /// </summary>
        public event Action BadgeDataUpdate = () => { };

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            // Cleared on every Collect, so a payload without a summary, without a hammer block, or
            // arriving in hidden mode leaves no minigame and EggFilling turns false.
            MinigameModel = null;

            if (modulesDto.hammer != null)
            {
                // The first payload is always applied because InfoModel starts null; after an init
                // with hidden mode is stored, this guard blocks every later update, including one
                // that would switch hidden mode off.
                if (InfoModel == null || !InfoModel.IsHiddenMode)
                {
                    var hammerDto = modulesDto.hammer;

                    // A payload without init keeps the previous info model, so SkinName and
                    // IsActive carry over between payloads.
                    if (hammerDto.init != null)
                    {
                        InfoModel = HammerDataConverter.ToInfoModel(hammerDto.init);
                    }

                    MinigameModel = hammerDto.summary != null ? HammerDataConverter.ToMinigameModel(hammerDto.summary) : null;
                    // The previous round model is passed in so the converter can build the new one
                    // from it.
                    RoundModel = HammerDataConverter.ToRoundModel(hammerDto, RoundModel);
                }
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public void UpdateBadgeValue(int value)
        {
            // Wraps the value into the bar's range, e.g. value 7 with ProgressBarSize 5 stores 2,
            // and value 5 stores 0; subscribers are notified only after the write.
            RoundModel.ProgressBarModel.ProgressBarValue = value % RoundModel.ProgressBarModel.ProgressBarSize;
            BadgeDataUpdate();
        }
    }
}
