/*
 * Internal roll step of type CompleteLap that carries the lap number and the total lap count;
 * neither is checked against the other.
 */
using BB.Features.Dice.Communication.Dtos.Roll.Actions;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    internal class CompleteLapStepActionModel : StepActionModel
    {
        public readonly int Lap;
        public readonly int TotalLaps;
        
        public CompleteLapStepActionModel(int lap, int totalLaps) : base(StepActionType.CompleteLap)
        {
            this.Lap = lap;
            this.TotalLaps = totalLaps;
        }
    }
}
