/*
 * Carries only a skin name.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ShadowCardDto
    {
        public string skinName;
    }
}
