/*
 * Adds nothing to IBingoSoundPlayer; it gives custom bingo sound players their own type.
 */
namespace BB.Bingo.Common.Sounds
{
    internal interface ICustomBingoSoundPlayer : IBingoSoundPlayer
    {
    }
}
