/*
 * Progress record with a fixed id and goal, and a current value that callers may change after
 * construction.
 */
namespace BB.Slots.Common.Data
{
    public class PersonalProgressV1
    {
        public readonly int Id;
        public readonly long Goal;

        public long CurrentValue { get; set; }

        public PersonalProgressV1(int id, long current, long goal)
        {
            Id = id;
            CurrentValue = current;
            Goal = goal;
        }
    }
}
