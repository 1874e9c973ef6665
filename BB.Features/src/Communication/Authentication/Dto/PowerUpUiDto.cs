/*
 * Holds a single version number.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PowerUpUiDto
    {
        public int version;
    }
}
