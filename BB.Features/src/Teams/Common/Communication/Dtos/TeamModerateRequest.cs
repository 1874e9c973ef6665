/*
 * Immutable moderation request in which a request wraps content, and the content holds an array of
 * named parts. Each part pairs a name with the text to moderate. ModeratePartRequestDto's
 * constructor takes content first and name second, the reverse of its field order, so arguments
 * must be passed in that order.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    internal class TeamModerateRequest {
        public readonly ModerateContentRequestDto content;

        public TeamModerateRequest(ModerateContentRequestDto content) {
            this.content = content;
        }
    }

    internal class ModerateContentRequestDto {
        public readonly ModeratePartRequestDto[] parts;

        public ModerateContentRequestDto(ModeratePartRequestDto[] parts) {
            this.parts = parts;
        }
    }

    internal class ModeratePartRequestDto {
        public readonly string name;
        public readonly string content;

        public ModeratePartRequestDto(string content, string name) {
            this.content = content;
            this.name = name;
        }
    }
}
