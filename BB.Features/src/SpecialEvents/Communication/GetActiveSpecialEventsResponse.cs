/*
 * Reply shapes for the active-events call: a list of events, each with a type string, an id and a
 * parameters holder.
 */
namespace BB.Features.SpecialEvents.Communication
{
    internal class GetActiveSpecialEventsResponse
    {
        public SpecialEventDto[] events;
    }

    internal class SpecialEventDto
    {
        public string type;
        public int id;
        public SpecialEventParamsDto parameters;
    }

    internal class SpecialEventParamsDto
    {
        public string stringId;
    }
}
