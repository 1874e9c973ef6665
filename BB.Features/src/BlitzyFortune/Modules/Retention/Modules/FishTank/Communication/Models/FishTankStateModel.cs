/*
 * Holds the read-only current tank size and fish count; the count includes the main fish.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models
{
    internal class FishTankStateModel
    {
        public readonly FishTankSize Size;
        public readonly int FishCount;

        public FishTankStateModel(FishTankSize size, int fishCount)
        {
            Size = size;
            FishCount = fishCount;
        }
    }
}
