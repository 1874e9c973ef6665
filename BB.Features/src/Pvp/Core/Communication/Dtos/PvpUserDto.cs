/*
 * Public data holder that wraps a single user identifier string.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    public class PvpUserDto
    {
        public string userId;
    }
}
