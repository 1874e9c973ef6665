/*
 * Supplies pre-game rack module info. It reports whether the rack is active from city module data.
 * It also derives the round's credit and coin ranges from the session's city level rewards, scaled
 * by a currency multiplier when power-ups are on.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Settings;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.City.Models;
using System.Linq;

namespace BB.Bingo.RoomBasis.PreGameRack.Common
{
    internal class PreGameRackInfoProvider : IPreGameRackInfoProvider, IModuleCollector
    {
        public const int RoundMaxCreditsCoefficient = 1200;

        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomSettings _bingoRoomSettings;

        public PreGameRackInfoProvider(IBingoSession bingoSession, IBingoRoomSettings bingoRoomSettings)
        {
            _bingoSession = bingoSession;
            _bingoRoomSettings = bingoRoomSettings;

            // DaubXp is copied once at construction, so later changes to the session's city level
            // are not reflected unless the setter is used.
            CityLevelInfo cityLevelInfo = _bingoSession.CityLevel;

            DaubXp = cityLevelInfo.DaubXp;
        }

        #region IModuleInfoProvider

        public bool IsActive { get; private set; }
        public string SkinName => "classic";
        public string Id => "pregame_rack";
        public ModuleType Type => ModuleType.Basis;
        public int DaubXp { get; set; }
        public PurchaseBundlesRackConfig PurchaseBundlesRackConfig { get; set; }

        public CollectResult Collect(CityModuleDto data)
        {
            // Without game_options the previous IsActive value is kept, which is false before the
            // first collect.
            if (data.game_options != null)
            {
                IsActive = data.game_options.preGameRack.isActive;
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public int GetRoundMaxCredits()
        {
            int minCredits = GetRoundMinCredits();
            int currencyMultiplier = GetCurrencyMultiplier();

            // This uses integer arithmetic with the division first. With CardToJackpotRatio 50,
            // 1200 / 50 = 24; min credits 100 and multiplier 2 then give 100 * 24 * 2 = 4800. A
            // ratio of 7 truncates to 171, and a ratio of 0 throws DivideByZeroException.
            return (minCredits * (RoundMaxCreditsCoefficient / _bingoSession.City.CardToJackpotRatio)) * currencyMultiplier;
        }

        public int GetRoundMinCredits()
        {
            // Minimum rewards come from the last rank entry and the maximum coins from the first.
            // Last and First throw InvalidOperationException on an empty list.
            return _bingoSession.CityLevel.RanksRewards.Last().Credits;
        }

        public int GetRoundMinCoins()
        {
            return _bingoSession.CityLevel.RanksRewards.Last().Coins;
        }

        public int GetRoundMaxCoins()
        {
            CityLevelInfo cityLevelInfo = _bingoSession.CityLevel;
            int currencyMultiplier = GetCurrencyMultiplier();

            return (cityLevelInfo.RanksRewards.First().Coins) * currencyMultiplier;
        }

        int GetCurrencyMultiplier()
        {
            if (!_bingoSession.City.PowerupsEnabled)
            {
                return 1;
            }

            return _bingoRoomSettings.PowerUpsCurrencyMultiplier;
        }
        #endregion
    }
}
