/*
 * Exposes the dice meta info and round models and the BingoModifiers list used by meta challenges,
 * on top of the shared module and skin info contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DiceMeta.Common.Models;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.DiceMeta.Common
{
    interface IDiceMetaModuleInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        DiceMetaInfoModel InfoModel { get; }

        DiceMetaRoundModel RoundModel { get; }
        
        IReadOnlyList<BingoModifiers> MetaChallengeModifiers {get;}

    }
}
