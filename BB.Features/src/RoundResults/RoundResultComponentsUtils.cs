/*
 * Maps a reward amount or an XP fraction linearly to an action duration capped at 1000: amount 250
 * gives 500, and 0.4 gives 400.
 */
using System;

namespace BB.Features.RoundResults {
    public class RoundResultComponentsUtils {
        public static int CalculateActionDuration(long amount) {
            var preDuration = (int) (amount / 500d * 1000);
            return preDuration <= 1000 ? preDuration : 1000;
        }

        public static int CalculateOneLevelXpActionDuration(float receivedXpPercentage) {
            return Math.Min((int) (receivedXpPercentage * 1000), 1000);
        }
    }
}
