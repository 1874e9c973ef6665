/*
 * Converts the server's daily-bonus DTO into DailyBonusModel and maps between DailyBonusState and
 * its wire strings. ToModel moves the server's next date onto the local clock and decodes the
 * state with ToState, while StateToString encodes the other way using the same three constants.
 */
namespace BB.Features.DailyBonus.Extensions
{
    using System;
    using BB.Features.Communication.User.Dto;
    using BB.Features.DailyBonus.Models;
    using BB.Features.LootInformation.Dtos;
    using BB.MonosyneExt;

    public static class DailyBonusDtoExtensions
    {
        /// <summary>
        /// Shared by StateToString and ToState so both directions stay in step; they must match the
        /// server text exactly, because the string switch compares case-sensitively.
        /// </summary>
        private const string ReadyToCollect = "ready_to_collect";
        private const string ReadyToSpin = "ready_to_spin";
        private const string CoolingDown = "cool_downing";

        public static DailyBonusModel ToModel(this DailyBonusDto @this, DateTime currentServerTime)
        {
            // Offset of the local clock from the server clock, added to next_date so NextDate can
            // be compared with Time.Now; e.g. local 12:02 against server 12:00 gives +2 min, so a
            // server next date of 13:00 becomes 13:02.
            var diff = Time.Now - currentServerTime;
            // LootInfo stays null when the DTO has no loot_info.
            return new DailyBonusModel
            {
                Coins = @this.coins_daily,
                Credits = @this.credits_daily,
                NextDate = @this.next_date.ToDateTime() + diff,
                State = ToState(@this.daily_bonus_state),
                LootInfo = @this.loot_info?.ToModel()
            };
        }

        public static string StateToString(this DailyBonusState @this)
        {
            switch (@this)
            {
                case DailyBonusState.ReadyToCollect:
                    return ReadyToCollect;
                case DailyBonusState.ReadyToSpin:
                    return ReadyToSpin;
                case DailyBonusState.CoolingDown:
                    return CoolingDown;
                default:
                    // Undefined, and any other value, encodes as an empty string.
                    return string.Empty;
            }
        }

        private static DailyBonusState ToState(string state)
        {
            switch (state)
            {
                case ReadyToCollect:
                    return DailyBonusState.ReadyToCollect;
                case ReadyToSpin:
                    return DailyBonusState.ReadyToSpin;
                case CoolingDown:
                    return DailyBonusState.CoolingDown;
                default:
                    // Unknown or null strings decode to Undefined instead of throwing, so an
                    // unexpected server state still yields a model.
                    return DailyBonusState.Undefined;
            }
        }
    }
}
