/*
 * Lists reward animator kinds; no values are set, so Credit is zero and NonFly is four.
 */
namespace BB.Features.Teams.CollectMilestones.Models
{
    internal enum TeamsCollectAnimatorType
    {
        Credit,
        Coin,
        Powerup,
        Booster,
        NonFly
    }
}
