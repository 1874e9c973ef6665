/*
 * Builds SpinBet arrays from the machine data model in one of two layouts, chosen by the features
 * provider, and also builds standalone override bets. Version1 derives each bet from a tier of the
 * first bet structure, scaling its value by city level and unlocking it by level. Version2 takes
 * values from the V2 structures and copies display and wheel data from the linked bet interval. In
 * both layouts, progressive jackpot eligibility and reset multipliers are looked up by the bet's
 * 1-based position in the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.Machine;
using Core.Utils;

namespace BB.Slots.Common.Data.Betting
{
    internal class SpinBetsFactory : ISpinBetsFactory
    {
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly ISlotFeaturesProvider _slotFeaturesProvider;

        public SpinBetsFactory(ISlotDataModelsHolder dataModelsHolder, ISlotFeaturesProvider slotFeaturesProvider)
        {
            _dataModelsHolder = dataModelsHolder;
            _slotFeaturesProvider = slotFeaturesProvider;
        }

        /// <summary>
        /// An override bet is always unlocked, has Index 1 and no jackpot, and uses the machine's
        /// own payline count, so its TotalBet follows the same formula as regular bets.
        /// </summary>
        public SpinBet GenerateOverriddenBet(int betValue, BetOverrideSource overrideSource)
        {
            var machine = _dataModelsHolder.MachineDataModel;
            return new SpinBet
            {
                ApparatusId = -1,
                IntervalId = 0,
                HasBwwRespin = false,
                Index = 1,
                Value = betValue,
                HasJackpot = false,
                IsUnlocked = true,
                ProgressiveJackpotEligibility = JackpotEligibility.NotEligible,
                OverrideSource = overrideSource,
                IsFixed = machine.Info.HasFixedBet,
                BaseFixedValue = machine.Info.FixedBetBase,
                UnlockLevel = 1,
                LinesCount = machine.Info.PaylineCount,
                ProgressiveJackpotResetMultiplier = 1,
                Description = string.Empty,
                SplashId = string.Empty
            };
        }
        
        public SpinBet[] GenerateBets(int cityLevel, int linesCount)
        {
            SpinBet[] result;

            var machine = _dataModelsHolder.MachineDataModel;
            // Stays empty when the machine has no jackpot plugin, so every lookup below falls back
            // to NotEligible; ToDictionary throws if the plugin lists a tier twice.
            var jackpotEligibility = new Dictionary<int, JackpotEligibility>();

            var hasJackpot = machine.TryGetPlugin(out ProgressiveJackpotPluginModel pluginModel);
            if (hasJackpot)
            {
                jackpotEligibility = pluginModel.Tiers.ToDictionary(t => t.Tier, t => t.JackpotEligibility);
            }

            if (_slotFeaturesProvider.BetType == BetType.Version1)
            {
                var tiers = machine.BetStructures[0].Tiers;
                result = new SpinBet[tiers.Length];
                
                for (var i = 0; i < tiers.Length; i++)
                {
                    var tier = tiers[i];
                    var tierIndex = i + 1;
                    var previousBet = i > 0 ? result[i - 1] : null;

                    // Value grows linearly with city level: Bet 100 with LevelScalar 5 at level 10
                    // gives 150.
                    var betValue = tier.Bet + tier.LevelScalar * cityLevel;
                    
                    var progresJackpotTier = hasJackpot ? pluginModel.Tiers.FirstOrDefault(t => t.Tier == tierIndex) : null;
                    var initialResetMultiplier = progresJackpotTier?.ResetMultiplier ?? 1f;
                    // For scaling tiers, the plugin's reset multiplier is multiplied by the ratio
                    // of this bet to the previous one, computed in float to avoid integer
                    // division. Example: previous 150, this 300 and a plugin multiplier of 1.5
                    // give 3. The first tier and non-scaling tiers keep the plugin value.
                    var levelMultiplier = tier.LevelScalar > 0 && previousBet != null
                        ? (float) betValue / (float) previousBet.Value
                        : 1f;
                    if (!jackpotEligibility.TryGetValue(tierIndex, out var eligibility))
                    {
                        eligibility = JackpotEligibility.NotEligible;
                    }
                    
                    // Bets above the current city level are still built, marked locked, so AllBets
                    // contains them alongside the unlocked ones.
                    result[i] = new SpinBet
                    {
                        ApparatusId = -1,
                        IntervalId = 0,
                        HasBwwRespin = tier.IsRedoAvailable,
                        IsBigWinEligible = true,
                        Index = i + 1,
                        Value = betValue,
                        HasJackpot = hasJackpot,
                        IsUnlocked = tier.LevelUnlock <= cityLevel,
                        ProgressiveJackpotEligibility = eligibility,
                        OverrideSource = BetOverrideSource.None,
                        IsFixed = machine.Info.HasFixedBet,
                        BaseFixedValue = machine.Info.FixedBetBase,
                        UnlockLevel = tier.LevelUnlock,
                        LinesCount = linesCount,
                        ProgressiveJackpotResetMultiplier = initialResetMultiplier * levelMultiplier,
                        EligibleJackpotIndexes = Array<int>.Empty,
                        SplashId = string.Empty,
                        Description = string.Empty
                    };
                }
            }
            else if (_slotFeaturesProvider.BetType == BetType.Version2)
            {
                // In this layout Index comes from the structure's Order rather than the array
                // position, while jackpot lookups still use position + 1. Every bet is unlocked at
                // level 1.
                var structures = machine.BetStructuresV2;
                result = new SpinBet[structures.Length];

                for (var index = 0; index < structures.Length; index++)
                {
                    var structure = structures[index];
                    // First throws if a structure names an interval id that the machine does not
                    // define.
                    var interval = machine.BetIntervals.First(b => b.Id == structure.BetIntervalId);
                    var tierIndex = index + 1;
                    var progresJackpotTier = hasJackpot ? pluginModel.Tiers.FirstOrDefault(t => t.Tier == tierIndex) : null;
                    var initialResetMultiplier = progresJackpotTier?.ResetMultiplier ?? 1f;
                    if (!jackpotEligibility.TryGetValue(tierIndex, out var eligibility))
                    {
                        eligibility = JackpotEligibility.NotEligible;
                    }
                    
                    var spinBet = new SpinBet
                    {
                        Index = structure.Order,
                        Value = structure.Bet,
                        IsFixed = machine.Info.HasFixedBet,
                        BaseFixedValue = machine.Info.FixedBetBase,
                        HasJackpot = hasJackpot,
                        ProgressiveJackpotResetMultiplier = initialResetMultiplier,
                        ProgressiveJackpotEligibility = eligibility,
                        IsUnlocked =  true,
                        LinesCount =  linesCount,
                        OverrideSource = BetOverrideSource.None,
                        UnlockLevel = 1,
                    };
                    // The interval fills the fields the initializer leaves unset: apparatus,
                    // interval id, reward subtype, wheel respin, big-win eligibility, splash and
                    // description.
                    ConfigureBetByInterval(spinBet, interval);
                    result[index] = spinBet;
                } 
            } else        
            {
                // Reached for any BetType other than the two layouts handled above.
                throw new Exception("No valid bet type found!");
            }

            return result;
        }

        /// <summary>
        /// A bet counts as big-win eligible when its interval has at least one wheel, and the
        /// description's '|' separators become line breaks.
        /// </summary>
        public void ConfigureBetByInterval(SpinBet bet, BetIntervalModel interval)
        {
            bet.ApparatusId = interval.ApparatusId;
            bet.IntervalId = interval.Id;
            bet.RewardSubType = interval.RewardSubType;
            bet.HasBwwRespin = interval.IsWheelRedoAvailable;
            bet.IsBigWinEligible = interval.WheelsCount > 0;
            bet.SplashId = interval.PictureId;
            bet.Description = interval.Text.Replace('|', '\n');
        }
    }
}
