/*
 * Successful arena purchase: match connection data, the duel multiplier and a balance, with the
 * status kept by the base class. Matching can be null, as in the tutorial model that PvpEventModel
 * builds.
 */
namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpArenaPurchaseModel : PvpArenaPurchaseModelBase
    {
        public readonly PvpMatchingModel Matching;
        public readonly PvpMultiplierModel Multiplier;
        public readonly int Balance;

        public PvpArenaPurchaseModel(PvpGameStatus status, PvpMatchingModel matching, PvpMultiplierModel multiplier, int balance) : base(status)
        {
            Matching = matching;
            Multiplier = multiplier;
            Balance = balance;
        }
    }
}
