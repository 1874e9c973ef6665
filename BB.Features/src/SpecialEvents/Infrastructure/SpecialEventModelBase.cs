/*
 * Common base holding the numeric event id every event model shares.
 */
namespace BB.Features.SpecialEvents.Infrastructure
{
    internal class SpecialEventModelBase
    {
        public readonly int Id;
        
        public SpecialEventModelBase(int id)
        {
            Id = id;
        }
    }
}
