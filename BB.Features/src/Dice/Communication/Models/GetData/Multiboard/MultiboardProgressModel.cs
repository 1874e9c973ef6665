/*
 * Multiboard progress model that adds a lap ProgressModel to the shared base progress members.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;

namespace BB.Features.Dice.Communication.Models.GetData.Multiboard
{
    public class MultiboardProgressModel : MinigameProgressBaseModel
    {
        public readonly ProgressModel Lap;

        /// <summary>
        /// Note the argument order: lap comes before mission here, while the base constructor takes
        /// mission right after progressBar.
        /// </summary>
        public MultiboardProgressModel(int currentMissionIndex, int currentTileIndex, ProgressBarModel progressBar,
            ProgressModel lap, ProgressModel mission, IReadOnlyList<MissionProgressModel> missions) :
            base(currentMissionIndex, currentTileIndex, progressBar, mission, missions)
        {
            this.Lap = lap;
        }
    }
}
