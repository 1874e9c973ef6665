/*
 * Wraps a moderation content DTO in a read-only field that only the constructor sets.
 */
namespace BB.Features.Teams.Common.Communication.Dtos
{
    internal class ModerateRequest
    {
        public readonly ModerateContentRequestDto content;

        public ModerateRequest(ModerateContentRequestDto content)
        {
            this.content = content;
        }
    }
}
