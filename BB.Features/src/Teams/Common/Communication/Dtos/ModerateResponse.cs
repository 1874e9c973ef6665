/*
 * Holds the moderation content DTO returned in a response.
 */
namespace BB.Features.Teams.Common.Communication.Dtos
{
    public class ModerateResponse
    {
        public ModerateContentDto content;
    }
}
