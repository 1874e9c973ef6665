/*
 * Builds and keeps the doors module's state from incoming city module data. The first payload with
 * doors_infinity fills the info and round models from its init part. Later payloads rebuild the
 * round and mini-game models from the summary, carrying the earlier progress bar value forward.
 */
using System;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Doors.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Doors.Common
{
    internal class DoorsInfoProvider : IModuleCollector, IDoorsInfoProvider
    {
        public CollectResult Collect(CityModuleDto dto)
        {
            if (dto.doors_infinity != null)
            {
                if (InfoModel == null)
                {
                    InfoModel = DoorsDataConverter.ToInfoModel(dto.doors_infinity.init);
                    RoundModel = DoorsDataConverter.ToRoundModel(dto.doors_infinity.init);
                    // Seeds the previous progress value from init, giving the round bar its
                    // starting baseline.
                    RoundModel.RoundBar.PreviousProgressBarValue = dto.doors_infinity.init.progressBarValue;
                }
                else
                {
                    // Null when the summary has no doors, which clears any earlier mini-game
                    // model.
                    MiniGameModel = dto.doors_infinity.summary.doors != null ?
                        DoorsDataConverter.ToMiniGameModel(dto.doors_infinity.summary) : null;

                    // Read before RoundModel is replaced, so the baseline carries across each
                    // summary rebuild.
                    var previousStageValue = RoundModel.RoundBar.PreviousProgressBarValue;

                    RoundModel = DoorsDataConverter.ToRoundModel(dto.doors_infinity.summary);
                    RoundModel.RoundBar.PreviousProgressBarValue = previousStageValue;
                }
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public DoorsInfoModel InfoModel { get; private set; }
        public DoorsRoundModel RoundModel { get; private set; }
        public DoorsMiniGameModel MiniGameModel { get; private set; }

        public bool IsActive { get { return InfoModel != null; } }
        /// <summary>
        /// Reading this before Collect has set InfoModel throws NullReferenceException.
        /// </summary>
        public string SkinName { get { return InfoModel.SkinName; } }

        public string Id { get { return "doors_infinity"; } }
        public ModuleType Type { get { return ModuleType.PlugIn; } }

        /// <summary>
        /// The empty default handler lets callers invoke the event without a null check.
        /// </summary>
        public event Action BalanceChanged = () => { };
    }
}
