/*
 * Current progress value for one side mission, keyed by Id; both are fixed at construction.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
    public class SideMissionProgressModel
    {
        public readonly int Id;
        public readonly int Current;

        public SideMissionProgressModel(int id, int current)
        {
            Id = id;
            Current = current;
        }
    }
}
