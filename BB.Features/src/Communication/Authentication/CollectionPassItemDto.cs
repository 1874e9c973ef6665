/*
 * One collection pass: its id, time left and end date.
 */
namespace BB.Features.Communication.Authentication
{
    public class CollectionPassItemDto
    {
        public string id;
        public int timeLeft;
        public long endDate;
    }
}
