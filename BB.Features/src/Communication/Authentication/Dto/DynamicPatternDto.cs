/*
 * Carries only the skin name for the dynamic patterns module.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class DynamicPatternDto
    {
        public string skinName;
    }
}
