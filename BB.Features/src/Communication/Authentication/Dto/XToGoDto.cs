/*
 * Carries only a skin name.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class XToGoDto
    {
        public string skinName;
    }
}
