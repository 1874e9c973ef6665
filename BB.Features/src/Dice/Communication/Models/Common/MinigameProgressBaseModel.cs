/*
 * Base for the per-game progress models. It holds the current mission index, the current tile
 * index, the progress bar, the mission progress and the list of per-mission states.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Dtos.GetData;
using BB.Features.Dice.Communication.Models.GetData;

namespace BB.Features.Dice.Communication.Models.Common
{
    public abstract class MinigameProgressBaseModel
    {
        /// <summary>
        /// The indices, bar and mission members have public setters so progress can change in
        /// place; only the Missions list is fixed at construction.
        /// </summary>
        public int CurrentMissionIndex { get; set; }
        public int CurrentTileIndex { get; set; }
        public ProgressBarModel ProgressBar { get; set; }
        public ProgressModel Mission { get; set; }
        public readonly IReadOnlyList<MissionProgressModel> Missions;

        protected MinigameProgressBaseModel(int currentMissionIndex, int currentTileIndex, ProgressBarModel progressBar, ProgressModel mission, IReadOnlyList<MissionProgressModel> missions)
        {
            this.CurrentMissionIndex = currentMissionIndex;
            this.CurrentTileIndex = currentTileIndex;
            this.ProgressBar = progressBar;
            this.Mission = mission;
            this.Missions = missions;
        }
    }
}
