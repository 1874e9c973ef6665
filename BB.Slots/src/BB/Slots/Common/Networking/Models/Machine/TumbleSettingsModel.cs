/*
 * Holds tumble animation settings as integers: delays, start speed, acceleration and bounce
 * parameters.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class TumbleSettingsModel
    {
        public int ReelDelay;
        public int CellDelay;
        public int StartSpeed;
        public int Acceleration;
        public int Bounciness;
        public int BounceDecay;
        public int BounceGravity;
    }
}
