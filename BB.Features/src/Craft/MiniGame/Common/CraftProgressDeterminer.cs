/*
 * Turns the rounds processed by one symbol spend into an ordered list of progress steps for
 * playback. It walks each processed round and its tiers, carrying a local round copy and inventory
 * forward so every step holds the state before and after it, without changing the level context. A
 * change of round number adds a round-start or level-start step, each processed tier adds a
 * progress or tier-completed step, and a finished round adds a round or level completion step.
 */
namespace BB.Features.Craft.MiniGame.Common;

using BB.Features;
using BB.Features.Craft.Common.Models;
using BB.Features.Models.Rewards;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;

internal class CraftProgressDeterminer : ICraftProgressDeterminer
{
    public IReadOnlyList<CraftProgressStepModel> DetermineLevelProgress(ICraftLevelContext levelContext, CraftSpendSymbolsModel spendSymbolsModel)
    {
        List<CraftProgressStepModel> progressSteps = new();

        CraftInventoryModel inventory = levelContext.Inventory;
        CraftRoundModel roundCache = levelContext.CurrentRound;

        int startRoundNumber = roundCache.RoundNumber;

        foreach (CraftProcessedRoundModel processedRound in spendSymbolsModel.ProcessedRounds)
        {
            // Any round other than the context's current one starts from a copy with all progress
            // reset, and its tiers are then replayed onto it.
            if (processedRound.RoundNumber != startRoundNumber)
            {
                roundCache = CopyRoundWithoutProgress(processedRound);

                // A first round means a new level; only that step carries the progress pass.
                progressSteps.Add(roundCache.IsFirst
                    ? new CraftProgressStepModel(CraftProgressStepType.NextLevelReached, newRound: roundCache, progressPass: spendSymbolsModel.ProgressPass)
                    : new CraftProgressStepModel(CraftProgressStepType.NextRoundReached, newRound: roundCache)
                );
            }

            foreach (CraftProcessedTierModel processedTier in processedRound.ProcessedTiers)
            {
                // Only a single negative CraftSymbols amount counts (SingleOrDefault throws on
                // two), while all market-currency amounts are summed. E.g. balances 10 and 2 with
                // rewards CraftSymbols -3 and CraftMarketCurrency 4 give 7 and 6.
                CraftInventoryModel newInventory = new(
                    inventory.EventSymbolsBalance + (int)(processedTier.Rewards.SingleOrDefault(x => x.Type == RewardType.CraftSymbols && x.Amount < 0)?.Amount ?? 0),
                    inventory.MarketSymbolsBalance + (int)processedTier.Rewards.Where(x => x.Type == RewardType.CraftMarketCurrency).Sum(x => x.Amount)
                );

                CraftRoundModel currentRoundCache = roundCache;
                // The processed tier must match exactly one tier of the round, or Single throws.
                CraftTierModel tierToUpdate = processedRound.Tiers.Single(x => x.TierNumber == processedTier.TierNumber);

                roundCache = CopyRoundWithNewTier(currentRoundCache, tierToUpdate);

                progressSteps.Add(new CraftProgressStepModel(
                    stepType: tierToUpdate.State is CraftTierState.Completed
                        ? CraftProgressStepType.TierCompleted
                        : CraftProgressStepType.ProgressChanged,
                    currentTierState: tierToUpdate,
                    prevRound: currentRoundCache,
                    newRound: roundCache,
                    prevInventory: inventory,
                    newInventory: newInventory,
                    grantedRewardIds: processedTier.Rewards?.SelectArray(x => x.Id))
                );

                // The next tier, and the next round, start from this inventory.
                inventory = newInventory;
            }

            // Checked after the tiers are replayed, so the completion step follows the round's
            // last tier step.
            if (roundCache.IsCompleted)
            {
                progressSteps.Add(new CraftProgressStepModel(
                    processedRound.IsLevelCompleted ? CraftProgressStepType.LevelCompleted : CraftProgressStepType.RoundCompleted,
                    newRound: roundCache,
                    feedpost: processedRound.Feedpost
                ));
            }
        }

        return progressSteps;
    }

    /// <summary>
    /// Every tier gets progress 0; the first tier becomes Active and the rest Blocked.
    /// </summary>
    private static CraftRoundModel CopyRoundWithoutProgress(CraftRoundModel round) =>
        new(
            roundNumber: round.RoundNumber,
            roundThemeName: round.RoundThemeName,
            tiers: round.Tiers.SelectArray(t => t.Clone(
                newProgress: 0,
                state: t.IsFirst ? CraftTierState.Active : CraftTierState.Blocked
            ))
        );

    /// <summary>
    /// Swaps in the updated tier; if it is Completed, the tier numbered one higher becomes Active
    /// (completing tier 2 unlocks tier 3), and all other tiers are cloned unchanged.
    /// </summary>
    private static CraftRoundModel CopyRoundWithNewTier(CraftRoundModel round, CraftTierModel tier) =>
        new(
            roundNumber: round.RoundNumber,
            roundThemeName: round.RoundThemeName,
            tiers: round.Tiers.SelectArray(t => t.TierNumber == tier.TierNumber
                ? tier
                : tier.State is CraftTierState.Completed && t.TierNumber == tier.TierNumber + 1
                    ? t.Clone(state: CraftTierState.Active)
                    : t.Clone()
            )
        );
}
