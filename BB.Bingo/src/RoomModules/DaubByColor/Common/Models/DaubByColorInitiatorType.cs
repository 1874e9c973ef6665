/*
 * Says what triggered a daub: the user, a free daub or an effect.
 */
namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    internal enum DaubByColorInitiatorType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no member.
        /// </summary>
        User = 1,
        FreeDaub = 2,
        Effect = 3
    }
}
