/*
 * Turns reward data into display strings in three forms: a short value text built from a reward
 * type, amount and duration; a full readable name for a reward model; and a marketing text that
 * prefers the boost duration. CreateSimple and CreateMarketingDescriptionWithoutRewardName both
 * end in the type-based Create. The model-based Create looks up city, frame and dauber names in
 * the static data repository and collection item names in the game session. In the full text,
 * boost names go through GetBoostDescription, which puts the purchased duration in front when the
 * reward has options. Every public method that takes a reward model returns an empty string when
 * IsStyleUi is true for it.
 */
using System;
using BB.Features.Boosts.Models;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.Utils;
using XLog;

namespace BB.Features.Rewards
{
    public class RewardDescriptionTextCreator : IRewardDescriptionTextCreator
    {
        /// <summary>
        /// Used to warn about reward types with no description and about boosts that have no
        /// options.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RewardDescriptionTextCreator));

        /// <summary>
        /// Supplies city, frame and dauber names; the game session supplies collection item names.
        /// </summary>
        private readonly IStaticDataRepository       _staticDataRepository;
        private readonly GameSession                 _gameSession;

        public RewardDescriptionTextCreator(IStaticDataRepository staticDataRepository, GameSession gameSession)
        {
            _staticDataRepository = staticDataRepository;
            _gameSession          = gameSession;
        }

        /// <summary>
        /// Packs the model's item id, amount and a duration into Options and delegates to the
        /// type-based Create. The duration is SecondsPurchased when options exist and it is
        /// positive, otherwise Amount: SecondsPurchased 3600 with Amount 2 gives 3600, while
        /// missing options or SecondsPurchased 0 give 2.
        /// </summary>
        public string CreateSimple(RewardModel rewardModel, TextModes textMode = TextModes.Default)
        {
            if (rewardModel.IsStyleUi())
                return string.Empty;

            return Create(rewardModel.Type,
                new Options
                {
                    Id             = rewardModel.ItemId,
                    Amount         = rewardModel.Amount,
                    ExpirationTime = rewardModel.Options?.SecondsPurchased > 0 ? rewardModel.Options.SecondsPurchased : rewardModel.Amount
                },
                textMode);
        }

        /// <summary>
        /// textMode only selects how the number is formatted and, for boosts, whether the short or
        /// the major time format is used.
        /// </summary>
        public string Create(RewardType type, Options @params, TextModes textMode = TextModes.Default)
        {
            switch (type)
            {
                // Daily currencies get a plus prefix, so Amount 500 becomes "+" followed by 500
                // formatted for textMode.
                case RewardType.DailyCredits:
                case RewardType.DailyCoins:
                    return "+" + @params.Amount.ToString(textMode);

                case RewardType.FreeRoundPerMode:
                    return "x" + @params.Amount.ToString(textMode);

                // Countable rewards show the bare amount, with no unit and no prefix.
                case RewardType.Xp:
                case RewardType.Coins:
                case RewardType.Credits:
                case RewardType.Powerups:
                case RewardType.TurnInBonus:
                case RewardType.BingoRound:
                case RewardType.Stars:
                case RewardType.MetaChallengePoints:
                case RewardType.PlayerTournamentPoints:
                case RewardType.DiceMetaChallengePoints:
                case RewardType.GemsCardsItems:
                case RewardType.ScratchCardsPoints:
                case RewardType.DiceMetaChallengeProgressPoints:
                case RewardType.BlastPoints:
                case RewardType.BeeExtraLives:
                case RewardType.DiceRolls:
                case RewardType.ColoringItem:
                case RewardType.PickPackPoints:
                case RewardType.HiddenObjectsSymbols:
                case RewardType.HiddenObjectsHints:
                case RewardType.CraftSymbols:
                case RewardType.CraftMarketCurrency:
                case RewardType.PvpPoints:
                case RewardType.PvpTickets:
                case RewardType.PvpProgressPoints:
                case RewardType.PickCrabSymbols:
                case RewardType.CollectionPass:
                    return @params.Amount.ToString(textMode);

                // Boosts show ExpirationTime as a duration: the short description with Simple
                // settings in every mode except Medium and Small, which use the major description
                // with Default settings.
                case RewardType.BoostDaubAlert:
                case RewardType.BoostDoubleXp:
                case RewardType.SpeedUpBoost:
                case RewardType.BeeFastModeBoost:
                case RewardType.ThanksgivingProgressBoost:
                case RewardType.DoubleDiceBoost:
                case RewardType.WomenSoccerBoost:
                case RewardType.ChefGardenWateringMultiplierBoost:
                case RewardType.ChefGardenAutoWateringBoost:
                case RewardType.BalloonsBoost:
                    return !textMode.In(TextModes.Medium, TextModes.Small)
                        ? @params.ExpirationTime.ToShortDescriptionString(TimeFormatter.Settings.Simple)
                        : @params.ExpirationTime.ToMajorDescriptionString(TimeFormatter.Settings.Default);

                // Item-like rewards have no value text and give the same empty result as unlisted
                // types.
                case RewardType.Collection:
                case RewardType.Frame:
                case RewardType.Dauber:
                case RewardType.FreeCollection:
                case RewardType.AlbumSticker:
                case RewardType.RewardContainer:
                case RewardType.ChefIngredient:
                case RewardType.AlbumJoker:
                case RewardType.ChefStarterPack:
                case RewardType.PickCrabExtraPick:
                case RewardType.PickCrabProgress:
                    return string.Empty;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Amounts are comma-separated here, and the lookups of a city, frame or dauber fall back
        /// to a generic word when the entry is missing or its name is blank.
        /// </summary>
        public string Create(RewardModel reward)
        {
            if (reward.IsStyleUi())
                return string.Empty;

            switch (reward.Type)
            {
                case RewardType.Subscription:
                    return "Elite Membership";

                case RewardType.BingoRound:
                {
                    // ItemId is used as the city key; a missing city or a blank name drops the "
                    // in <city>" suffix.
                    var cityId = reward.ItemId;
                    if (!_staticDataRepository.City.TryGetValue(cityId, out var city) || string.IsNullOrWhiteSpace(city.name))
                        return "FREE Bingo Round";
                    
                    return $"FREE Bingo Round in {city.name}";
                }
                case RewardType.Xp:
                    return reward.Amount.ToCommaSeparatedString() + " XP";

                case RewardType.Coins:
                case RewardType.DailyCoins:
                    return reward.Amount.ToCommaSeparatedString() + " Coins";

                case RewardType.Credits:
                case RewardType.DailyCredits:
                    return reward.Amount.ToCommaSeparatedString() + " Credits";

                case RewardType.BigWheel:
                    return "Bonus Wheel Spin";

                case RewardType.DiceMetaChallengePoints:
                    return reward.Amount.ToCommaSeparatedString() + " Dice";

                case RewardType.GemsCardsItems:
                    return reward.Amount.ToCommaSeparatedString() + " Items";

                case RewardType.ScratchCardsPoints:
                case RewardType.HiddenObjectsSymbols:
                case RewardType.HiddenObjectsHints:
                case RewardType.CraftSymbols:
                case RewardType.CraftMarketCurrency:
                    return reward.Amount.ToCommaSeparatedString();
                
                case RewardType.TournamentEntry:
                case RewardType.TournamentPurchaseEntry:
                    return "Daily Tournament Entry";                    

                case RewardType.UnlockCity:
                    return "Early Access";

                // Appends " Frame" unless the name already ends with "Frame", so "Gold" becomes
                // "Gold Frame" and "Gold Frame" is kept as it is.
                case RewardType.Frame:
                    var frameId = reward.ItemId;
                    if (!_staticDataRepository.Frame.TryGetValue(frameId, out var frame) || string.IsNullOrWhiteSpace(frame.name))
                        return "Frame";

                    return !frame.name.EndsWith("Frame") ? $"{frame.name} Frame" : frame.name;

                // Unlike frames, a dauber name always gets " Dauber" appended.
                case RewardType.Dauber:
                    var daubId = reward.ItemId;
                    if (!_staticDataRepository.Dauber.TryGetValue(daubId, out var dauber) || string.IsNullOrWhiteSpace(dauber.name))
                        return "Dauber";

                    return $"{dauber.name} Dauber";

                case RewardType.Smilie:
                    return "Smiley";

                // Named boosts read as the duration followed by the label, through
                // GetBoostDescription.
                case RewardType.BoostDaubAlert:
                    return GetBoostDescription("Daub Alert", reward);

                case RewardType.BoostEliteConsumable:
                    return GetBoostDescription("Elite", reward);

                case RewardType.BoostDoubleXp:
                    return GetBoostDescription("Double XP", reward);

                case RewardType.HammerMoreSuperSymbolsBoost:
                    return GetBoostDescription("Super Symbols", reward);

                case RewardType.SpeedUpBoost:
                    return GetBoostDescription("Speed Up", reward);

                // These boosts pass an empty label, so only the formatted duration carries
                // information, and the text is empty when the reward has no options.
                case RewardType.BeeFastModeBoost:
                case RewardType.ThanksgivingProgressBoost:
                case RewardType.DoubleDiceBoost:
                case RewardType.WomenSoccerBoost:
                case RewardType.ChefGardenWateringMultiplierBoost:
                case RewardType.ChefGardenAutoWateringBoost:
                case RewardType.BalloonsBoost:
                    return GetBoostDescription(string.Empty, reward);

                // The name comes from the session's collection items; a missing item or a blank
                // name gives an empty string.
                case RewardType.Collection:
                case RewardType.FreeCollection:
                    var collectionItemId = reward.ItemId;
                    return _gameSession.CollectionItemsById.TryGetValue(collectionItemId, out CollectionItem item) && !string.IsNullOrWhiteSpace(item.Name)
                        ? item.Name
                        : string.Empty;

                case RewardType.StatusPoints:
                    return $"+{reward.Amount.ToCommaSeparatedString()} Status Points";

                // Unlike StatusPoints, this amount is written without comma grouping.
                case RewardType.RewardCredits:
                    return $"+{reward.Amount} Reward Credits";

                // One spin or fewer gives the singular label; 3 gives "3 Golden Spins!".
                case RewardType.DailyBonusSpinPurchased:
                    var spins = reward.Amount;
                    return spins <= 1 ? "Golden Spin" : $"{spins} Golden Spins!";

                case RewardType.AlbumJoker:
                    return "Golden Blitzy";

                case RewardType.BeeExtraLives:
                case RewardType.PickCrabExtraPick:
                case RewardType.PickCrabProgress:
                    return string.Empty;

                case RewardType.ColoringPack:
                    return reward.Options.Coloring.PackName;

                case RewardType.MetaChallengePoints:
                case RewardType.PlayerTournamentPoints:
                case RewardType.BecameParticipantPlayerTournament:
                case RewardType.BlastPoints:
                case RewardType.DiceRolls:
                case RewardType.ColoringItem:
                case RewardType.PickPackPoints:
                case RewardType.PvpPoints:
                case RewardType.PvpTickets:
                case RewardType.PvpProgressPoints:
                case RewardType.PickCrabSymbols:
                case RewardType.CollectionPass:
                    return reward.Amount.ToCommaSeparatedString();

                // Any other type logs a warning that names the type and returns a generic label.
                default:
                    if (reward.IsStyleUi())
                        return string.Empty;

                    Log.Warn($"Failed to get description for reward[{reward.Type}]");
                    return "Reward!";

            }
        }

        /// <summary>
        /// Boosts show only their duration, formatted with the given settings or with Default when
        /// none are passed; every other type falls back to CreateSimple with textMode. The duration
        /// prefers SecondsPurchased over Amount, as in CreateSimple. This path also gives a
        /// duration for BoostEliteConsumable and HammerMoreSuperSymbolsBoost, which the type-based
        /// Create maps to an empty string.
        /// </summary>
        public string CreateMarketingDescriptionWithoutRewardName(RewardModel reward, TextModes textMode = TextModes.Default, TimeFormatter.Settings settings = null)
        {
            if (reward.IsStyleUi())
                return string.Empty;

            switch (reward.Type)
            {
                case RewardType.BoostDaubAlert:
                case RewardType.BoostEliteConsumable:
                case RewardType.BoostDoubleXp:
                case RewardType.SpeedUpBoost:
                case RewardType.HammerMoreSuperSymbolsBoost:
                case RewardType.BeeFastModeBoost:
                case RewardType.ThanksgivingProgressBoost:
                case RewardType.DoubleDiceBoost:
                case RewardType.WomenSoccerBoost:
                case RewardType.ChefGardenWateringMultiplierBoost:
                case RewardType.ChefGardenAutoWateringBoost:
                case RewardType.BalloonsBoost:
                    return (reward.Options?.SecondsPurchased > 0 ?
                                reward.Options.SecondsPurchased :
                                reward.Amount)
                        .ToMarketingDescriptionString(settings ?? TimeFormatter.Settings.Default);

                default:
                    return CreateSimple(reward, textMode);
            }
        }

        /// <summary>
        /// Formats SecondsPurchased with Full settings whenever options exist, even when it is
        /// zero, and never falls back to Amount. Without options it logs ItemId read as a BoostType
        /// and reports failure with a null time.
        /// </summary>
        private static bool TryFormatBoostTime(RewardModel reward, out string time)
        {
            var options = reward.Options;
            if (options != null)
            {
                time = ((Int64)options.SecondsPurchased).ToMarketingDescriptionString(TimeFormatter.Settings.Full);
                return true;
            }

            Log.Warn($"Failed to format boost time[{(BoostType) reward.ItemId}]");
            time = null;
            return false;
        }

        /// <summary>
        /// Without options only the label is returned; with options the time comes first, so
        /// "Double XP" gives the formatted duration, a space, then "Double XP".
        /// </summary>
        private static string GetBoostDescription(string boostType, RewardModel reward)
        {
            if (!TryFormatBoostTime(reward, out var timeDescription))
                return boostType;

            return $"{timeDescription} {boostType}";
        }
    }
}
