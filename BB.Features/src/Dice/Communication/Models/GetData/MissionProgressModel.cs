/*
 * Pairs a mission index with its MissionState; both are fixed at construction.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
    public class MissionProgressModel
    {
        public readonly int Index;
        public readonly MissionState State;

        public MissionProgressModel(int index, MissionState state)
        {
            this.Index = index;
            this.State = state;
        }
    }
}
