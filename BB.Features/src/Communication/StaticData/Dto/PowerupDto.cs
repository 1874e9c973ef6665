/*
 * Serializable static entry for a powerup, holding its id, rarity and icon.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class PowerupDto
    {
        public string id;
        public string rarity;
        public string icon;
    }
}
