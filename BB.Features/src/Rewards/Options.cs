/*
 * Defines the Options bag, which groups display settings such as color, size, amount, expiration,
 * destination and skin with one optional options object per feature, and several of those
 * per-feature classes. Each per-feature class has a static CreateFromReward that copies the
 * reward's amount and the fields of the matching RewardModel.Options section.
 * RewardContainerOptions does the most work. It checks the reward type, classifies the container,
 * and takes its amount and chest type id from the first staged chest entry when one exists.
 */
using System;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab.Common.Models;
using BB.Features.PlayerTournament.Common;
using BB.Features.Rewards.Views;
using BB.Features.Rewards.Views.RewardContainer;
using BB.Utils;
using Monosyne;

namespace BB.Features.Rewards
{
    /// <summary>
    /// Holds the settings for one reward display. Only the per-feature options object that matches
    /// the reward's feature is expected to be filled.
    /// </summary>
    public class Options
    {
        public int Id;
        /// <summary>
        /// Starts at -1 instead of the int default of 0.
        /// </summary>
        public int RewardModeNumber = -1;

        public Color Color;
        public Size Size;
        public long Amount;
        public long ExpirationTime;
        public RewardDestination Destination;

        public string SkinName;

        public bool IsCustomCentering;

        public RewardContainerOptions RewardContainerOptions;
        public ChefIngredientOptions ChefIngredientOptions;
        public AlbumStickerOptions AlbumStickerOptions;
        public ScratchCardsOptions ScratchCardsOptions;
        public BlastOptions BlastOptions;
        public DiceOptions DiceOptions;
        public ColoringOptions ColoringOptions;
        public PickPackOptions PickPackOptions;
        public PlayerTournamentOptions PlayerTournamentOptions;
        public HiddenObjectsOptions HiddenObjectsOptions;
        public CraftOptions CraftOptions;
        public PvpOptions PvpOptions;
        public PickCrabOptions PickCrabOptions;
    }

    /// <summary>
    /// Reads Options.PickCrab once and combines its theme name and item type with the reward's own
    /// amount.
    /// </summary>
    public class PickCrabOptions
    {
        public long Amount;
        public string ThemeName;
        public PickCrabItemType ItemType;
        
        public static PickCrabOptions CreateFromReward(RewardModel rewardModel)
        {
            var options = rewardModel.Options.PickCrab;
            return new PickCrabOptions
            {
                Amount = rewardModel.Amount,
                ThemeName = options.ThemeName,
                ItemType = options.ItemType
            };
        }
    }

    public class PickPackOptions
    {
        public long Amount;
        public string ThemeName;

        public static PickPackOptions CreateFromReward(RewardModel rewardModel)
        {
            return new PickPackOptions
            {
                Amount = rewardModel.Amount,
                ThemeName = rewardModel.Options.PickPack.ThemeName
            };
        }
    }

    /// <summary>
    /// Unlike the other per-feature classes, this one carries no Amount, only the theme id and
    /// inflow type from Options.PlayerTournament.
    /// </summary>
    public class PlayerTournamentOptions
    {
        public int ThemeId;
        public TournamentInflowType InflowType;

        public static PlayerTournamentOptions CreateFromReward(RewardModel rewardModel)
        {
            return new PlayerTournamentOptions
            {
                ThemeId = rewardModel.Options.PlayerTournament.ThemeId,
                InflowType = rewardModel.Options.PlayerTournament.InflowType
            };
        }
    }

    public class PvpOptions
    {
        public long Amount;
        public string ThemeName;

        public static PvpOptions CreateFromReward(RewardModel rewardModel)
        {
            return new PvpOptions
            {
                Amount = rewardModel.Amount, 
                ThemeName = rewardModel.Options.Pvp.ThemeName
            };
        }
    }

    /// <summary>
    /// Describes a reward container: its classification, the album, chef and set ids, text, rarity,
    /// asset, amount and staged chest type.
    /// </summary>
    public class RewardContainerOptions
    {
        /// <summary>
        /// Backing fields start empty, and the setters turn null into empty, so Title and
        /// Description never return null.
        /// </summary>
        private string _title = string.Empty;
        private string _description = string.Empty;

        public int AlbumId;
        public int ChefId;
        public int AlbumSetId;
        public string Title
        {
            get => _title;
            set => _title = value ?? string.Empty;
        }
        public string Description
        {
            get => _description;
            set => _description = value ?? string.Empty;
        }
        public RewardRarity Rarity;
        public RewardContainerType Type;
        public string Asset;
        public long Amount;
        public int StagedChestTypeId;

        public static RewardContainerOptions CreateFromReward(RewardModel reward)
        {
            // Rejects a null reward, or any reward type other than RewardContainer, with
            // ArgumentException before Options is read.
            if (reward == null || reward.Type != RewardType.RewardContainer)
            {
                throw new ArgumentException($"Reward is null or not a [{RewardType.RewardContainer}]");
            }
            var optionsModel = reward.Options;
            // If StagedChestOptions has a non-null first entry, that entry's Amount and
            // ChestTypeId are used. Otherwise Amount falls back to reward.Amount and
            // StagedChestTypeId to ChestType cast to int. Example: StagedChestOptions null with
            // reward.Amount 5 gives Amount 5.
            return new RewardContainerOptions
            {
                Type = GetRewardContainerType(optionsModel),
                AlbumId = optionsModel.AlbumId,
                ChefId = optionsModel.ChefId,
                AlbumSetId = optionsModel.AlbumSetId,
                Title = optionsModel.Title,
                Description = optionsModel.Description,
                Rarity = optionsModel.Rarity,
                Asset = optionsModel.Asset,
                Amount = optionsModel.StagedChestOptions?.FirstOrDefault()?.Amount ?? reward.Amount,
                StagedChestTypeId = optionsModel.StagedChestOptions?.FirstOrDefault()?.ChestTypeId ?? (int)optionsModel.ChestType
            };
        }

        /// <summary>
        /// Staged chest detection comes first. Any staged chest entry, or a ChestType other than
        /// Free or Unknown, yields StagedChest whatever AssetType holds.
        /// </summary>
        public static RewardContainerType GetRewardContainerType(RewardOptionsModel optionsModel)
        {
            if (!optionsModel.StagedChestOptions.IsNullOrEmpty() || optionsModel.ChestType.NotIn(ChestType.Free, ChestType.Unknown))
            {
                return RewardContainerType.StagedChest;
            }
            // Otherwise AssetType picks the type by exact, case-sensitive match. Any other string,
            // including null, maps to Unknown.
            return optionsModel.AssetType switch
            {
                "mystery_chest" => RewardContainerType.MysteryChest,
                "missing_sticker" => RewardContainerType.MissingSticker,
                "chef_chest" => RewardContainerType.ChefChest,
                "custom_asset" => RewardContainerType.CustomAsset,
                _ => RewardContainerType.Unknown,
            };
        }
    }
}
