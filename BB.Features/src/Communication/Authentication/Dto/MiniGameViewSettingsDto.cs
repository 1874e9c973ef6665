/*
 * Reel spin tuning for one view: spin duration and speed, stop delay, overshoot and snapback
 * timing, autospin delay, reel and symbol counts, and a reel strip string.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameViewSettingsDto
    {
        public int spinDuration;
        public int spinSpeed;
        public int stopDelay;
        public int overshootValue;
        public int overshootTime;
        public int snapbackTime;
        public int autospinDelay;
        public int numReels;
        public int numSymbols;
        public string reelStrip;
    }
}
