/*
 * Turns a spend-symbols result and the level context into an ordered, read-only list of progress
 * steps.
 */
using BB.Features.Craft.Common.Models;
using System.Collections.Generic;

namespace BB.Features.Craft.MiniGame.Common
{
    internal interface ICraftProgressDeterminer
    {
        IReadOnlyList<CraftProgressStepModel> DetermineLevelProgress(ICraftLevelContext levelContext, CraftSpendSymbolsModel spendSymbolsModel);
    }
}
