/*
 * Jackpot skin and enabled flag with an indicator whose states are looked up by int key, plus the
 * bundle ids it supports.
 */
using System.Collections.Generic;

namespace BB.Features.Communication.Authentication.Dto
{
    public class BigWinJackpotDto
    {
        public string skinName;
        public bool enabled;
        public BigWinJackpotIndicatorDto indicator;
    }

    public class BigWinJackpotIndicatorDto
    {
        /// <summary>
        /// Each int key maps to one state with active and flip flags, a target mode and a max
        /// value.
        /// </summary>
        public Dictionary<int, BigWinJackpotIndicatorStateDto> states;
        public int[] supportedBundleIds;
    }

    public class BigWinJackpotIndicatorStateDto
    {
        public bool active;
        public bool flip;
        public int targetMode;
        public int maxValue;
    }
}
