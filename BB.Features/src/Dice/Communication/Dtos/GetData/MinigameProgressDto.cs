/*
 * Describes minigame progress: current mission and tile indices, a bar, lap and mission counters
 * and each mission's state, plus two tutorial screen flags.
 */
using BB.Features.Dice.Communication.Models.GetData;

namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class MinigameProgressDto
    {
        public int currentMissionIndex;
        public int currentTileIndex;
        public ProgressBarDto bar;
        public ProgressDto lap;
        public ProgressDto mission;
        public MissionDto[] missionsStates;
    }

    public class MinigameTutorialDto
    {
        public bool showRuleScreen;
        public bool showMapScreen;
    }

    public class MissionDto
    {
        public int index;
        public MissionState state;
    }
}
