/*
 * Art, sound, time limit, doors and hidden-mode flag for a secret key round.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class SecretKeyDto
    {
        public string gfx;
        public string sfx;
        public int time_limit;
        public SecretKeyDoorDto[] doors;
        public bool isHiddenMode;
    }
}
