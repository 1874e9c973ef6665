/*
 * Holds server-sent switches and timing numbers for an auto-release option: enable flags, switcher
 * state, tooltip session limit, delays and durations in milliseconds.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class AutoReleaseDto
    {
        public bool isEnabled;
        public bool isSwitcherInteractive;
        public bool isSwitcherTurnedOn;
        public bool isTooltipEnabled;
        public int tooltipSessionLimit;
        public int tooltipDelayMs;
        public int tooltipDurationMs;
    }
}
