/*
 * Combines the module and skin info providers with a settable daub XP value and bundle rack
 * config, plus getters for the round's minimum and maximum credits and coins.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.Common {
    using BB.Bingo.Room.Modules.Common;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;

    internal interface IPreGameRackInfoProvider : IModuleInfoProvider, ISkinInfoProvider {
        int DaubXp {
            get;
            set;
        }

        PurchaseBundlesRackConfig PurchaseBundlesRackConfig {
            get;
            set;
        }

        int GetRoundMaxCredits();

        int GetRoundMinCredits();

        int GetRoundMinCoins();

        int GetRoundMaxCoins();
    }
}
