/*
 * Contract for the registration info of the three pick game kinds: scatter, bonus wheel and mini
 * game. The lists are IReadOnlyList, so callers can index and count them but not add or remove
 * entries through this interface.
 */
using System.Collections.Generic;
using BB.Slots.Features.PickGames.ScatterGame.Common.Composition;
using BB.Slots.Features.PickGames.WheelBonus.Common.Composition;
using BB.Slots.Features.PickGames.MiniGame.Common.Composition;

namespace BB.Slots.Features.PickGames.Common.Info
{
    internal interface IPickGamesRepository
    {
        IReadOnlyList<ScatterGameRegistrationInfo> ScatterRegistrations { get; }

        IReadOnlyList<BonusWheelRegistrationInfo> BonusWheelRegistrations { get; }

        IReadOnlyList<MiniGameRegistrationInfo> MiniGameRegistrations { get; }
    }
}
