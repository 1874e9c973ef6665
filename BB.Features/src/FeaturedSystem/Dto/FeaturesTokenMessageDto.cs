/*
 * JSON message carrying a single token string; the class is visible only inside its own assembly.
 */
namespace BB.Features.FeaturedSystem.Dto
{
        internal class FeaturesTokenMessageDto
        {
                public string token;
        }
}
