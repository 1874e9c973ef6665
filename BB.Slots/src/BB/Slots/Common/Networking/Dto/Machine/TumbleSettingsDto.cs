/*
 * Integer settings for tumbling: delays per reel and per cell, start speed, acceleration and
 * bounce parameters.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class TumbleSettingsDto
    {
        public int reelDelay;
        public int cellDelay;
        public int startSpeed;
        public int acceleration;
        public int bounciness;
        public int bounceDecay;
        public int bounceGravity;
    }
}
