/*
 * Holds a single asset string.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BlackOutDto
    {
        public string asset;
    }
}
