/*
 * Names shared across the PvP feature: container scope names, tutorial event names, duel modifier
 * and powerup identifiers, and keys for UI parts that come in user and opponent pairs.
 */
namespace BB.Features.Pvp.Core
{
    public static class PvpConstants
    {
        public const string EventScope = "Pvp";
        /// <summary>
        /// PvpExecuteDuelCommand opens the child container scope for each duel under this name.
        /// </summary>
        public const string DuelScope = "Duel";

        /// <summary>
        /// Unlike the other groups, this class is internal, so these names are visible only inside
        /// this assembly.
        /// </summary>
        internal class TutorialEvents
        {
            public const string TutorialStarted = "TutorialStarted";
            public const string WaitForDaub = "WaitForDaub";
            public const string WaitForPowerupUse = "WaitForPowerupUse";
            public const string HighlightPowerups = "HighlightPowerups";
            public const string CompletePowerupUsage = "CompletePowerupUsage";
            public const string CheckBingoPattern = "CheckBingoPattern";
        }

        public static class Duel
        {
            /// <summary>
            /// Upper-case identifiers for square modifiers and powerups; they are plain strings,
            /// separate from the PvpSquareModifier enum used by the models.
            /// </summary>
            public const string NoneModifier = "NONE";
            public const string MoleModifier = "MOLE";
            public const string HammerModifier = "HAMMER";

            public const string JackInABoxPowerup = "JACK_IN_A_BOX";
            public const string WhackAMolePowerup = "WHACK_A_MOLE";
            public const string FogOfWarPowerup = "FOG";

            public const string DaubModifier = "DAUBED";
            public const string JackModifier = "JACK";
            public const string FreeSpaceModifier = "FREE_SPACE";
        }

        /// <summary>
        /// Each UI element has a User and an Opponent key, for four elements in all: powerup bar,
        /// powerups, square animations and chat.
        /// </summary>
        public static class Keys
        {
            public const string UserPowerupBar = "UserPowerupBar";
            public const string OpponentPowerupBar = "OpponentPowerupBar";
            public const string UserPowerups = "UserPowerups";
            public const string OpponentPowerups = "OpponentPowerups";
            public const string UserSquaresAnimations = "UserSquaresAnimations";
            public const string OpponentSquaresAnimations = "OpponentSquaresAnimations";
            public const string UserChat = "UserChat";
            public const string OpponentChat = "OpponentChat";
        }
    }
}
