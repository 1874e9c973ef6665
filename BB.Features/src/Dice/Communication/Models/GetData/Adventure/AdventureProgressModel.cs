/*
 * Adventure progress model that adds no members to MinigameProgressBaseModel; its constructor
 * forwards all five values unchanged, so only its type sets it apart.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;

namespace BB.Features.Dice.Communication.Models.GetData.Adventure
{
    public class AdventureProgressModel : MinigameProgressBaseModel
    {
        public AdventureProgressModel(int currentMissionIndex, int currentTileIndex, ProgressBarModel progressBar,
            ProgressModel mission, IReadOnlyList<MissionProgressModel> missions) :
            base(currentMissionIndex, currentTileIndex, progressBar, mission, missions)
        {
        }
    }
}
