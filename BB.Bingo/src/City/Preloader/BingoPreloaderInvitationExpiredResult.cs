/*
 * Adds no members, so only its type distinguishes this preloader result.
 */
namespace BB.Bingo.City.Preloader
{
    internal class BingoPreloaderInvitationExpiredResult : BingoPreloaderResult
    {
    }
}
