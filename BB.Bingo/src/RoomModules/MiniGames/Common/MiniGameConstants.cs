/*
 * Shared mini-game constants. ReadyTime is the countdown second at which
 * AbstractMiniGameController hides the view and finishes. StateSubstitutes maps the "default"
 * animation state name to "anim".
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.MiniGames.Common
{
    internal static class MiniGameConstants
    {
        public const string DefaultAnimName = "default";
        public const string DefaultSubstituteName = "anim";

        public const int ReadyTime = 3;

        public const int BigBetMultiplier = 3;

        public const long CreditsToCoinsRate = 1000;

        public static readonly Dictionary<string, string> StateSubstitutes = new Dictionary<string, string> {{DefaultAnimName, DefaultSubstituteName}};
    }
}
