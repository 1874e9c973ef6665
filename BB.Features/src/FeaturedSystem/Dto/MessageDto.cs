/*
 * JSON shape holding a single message string.
 */
namespace BB.Features.FeaturedSystem.Dto
{
    public class MessageDto
    {
        public string message;
    }
}
