/*
 * Carries only the skin name for the collectibles table module.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class CollectiblesDto
    {
        public string skinName;
    }
}
