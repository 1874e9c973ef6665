/*
 * Maps a raw integer mini-game action from the server onto the generic pick action used by the
 * pick game flow, so the shared controllers and views never deal with server codes.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Models.Converters
{
    internal class DefaultMiniGameActionConverter : IPickGameActionConverter
    {
        public PickAction Convert(int action)
        {
            // The integer is cast to the enum without a check, so a value the enum does not define
            // is still accepted and falls through the switch.
            switch ((MiniGameAction) action)
            {
                // Six server-side reward kinds all become a plain Reward pick.
                case MiniGameAction.Coins:
                case MiniGameAction.Coins2:
                case MiniGameAction.BetMultiplier:
                case MiniGameAction.Credit:
                case MiniGameAction.AlbumSticker:
                case MiniGameAction.AlbumChest:
                    return PickAction.Reward;
                case MiniGameAction.CollectionItem:
                    return PickAction.Collection;
                case MiniGameAction.Cross:
                    return PickAction.Lose;
                case MiniGameAction.FreeSpins:
                    return PickAction.FreeSpins;
                case MiniGameAction.Multiplier:
                    return PickAction.Multiplier;
                case MiniGameAction.StartBonusSpins:
                    return PickAction.StartSpins;
                case MiniGameAction.ExtraPick:
                    return PickAction.PickAgain;
                case MiniGameAction.BonusGame:
                    return PickAction.StartBonus;
            }

            // Any action not listed above, defined or not, ends up as Undefined instead of
            // throwing.
            return PickAction.Undefined;
        }
    }
}
