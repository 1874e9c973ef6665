/*
 * Moderation result with the same content-and-parts shape as the request, where each part carries
 * a replacement string.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamModerateResponse {
        public ModerateContentDto content;
    }

    public class ModerateContentDto {
        public ModerateContentPartDto[] parts;
    }

    public class ModerateContentPartDto {
        public string replacement;
    }
}
