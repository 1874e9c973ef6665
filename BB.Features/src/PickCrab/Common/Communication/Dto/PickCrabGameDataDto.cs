/*
 * Game id, theme name and an optional expiration timestamp; a null timestamp stays null.
 */
namespace BB.Features.PickCrab.Common.Communication.Dto
{
    public class PickCrabGameDataDto
    {
        public int gameId;
        public string themeName;
        public long? expirationTime;
    }
}
