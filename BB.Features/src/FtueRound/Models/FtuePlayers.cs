/*
 * Holds the round's players, of which only the user is present.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtuePlayers
    {
        public readonly FtueUser User;

        public FtuePlayers(FtueUser user)
        {
            User = user;
        }
    }
}
