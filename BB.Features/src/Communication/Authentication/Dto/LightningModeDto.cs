/*
 * Links a mode id to the array of jackpots shown for that mode.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LightningModeDto
    {
        public int modeId;
        public LightningJackpotDto[] jackpots;
    }
}
