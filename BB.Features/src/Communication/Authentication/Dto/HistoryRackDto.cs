/*
 * Holds two flags that toggle the balls rack and the collection rack.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class HistoryRackDto
    {
        public bool isBallsRackShowed;

        public bool isCollectionRackShowed;
    }
}
