/*
 * Server data listing collection passes and whether to show their tutorial.
 */
namespace BB.Features.Communication.Authentication
{
    public class CollectionPassDto
    {
        public CollectionPassItemDto[] passes;
        public bool shouldTutorialBeShown;
    }
}
