/*
 * Holds only the skin name for Bingo90.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class Bingo90Dto
    {
        public string skinName;
    }
}
