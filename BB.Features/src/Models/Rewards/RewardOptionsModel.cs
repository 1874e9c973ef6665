/*
 * Flat bag of optional settings attached to a reward, holding plain fields plus one nested options
 * model per reward kind. Most fields default to zero or null, and several ids and amounts default
 * to -1. Rewards turns the owning reward into a container, which RewardModelExtensions searches
 * one level deep. ForAnyMode is derived from ModeId, and ToString prints a chosen subset of the
 * fields.
 */
using BB.Features.Boosts.Models;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Domain.Models;
using BB.Features.City.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;
using BB.Features.GradualUnlock.Model;
using BB.Features.StyleUi.Common.Models;
using BB.Features.CityEvents.Models;
using BB.Utils;

namespace BB.Features.Models.Rewards
{
    public class RewardOptionsModel
    {
        /// <summary>
        /// These fields start at -1 rather than 0; ToString treats ItemId == -1 as absent and
        /// prints the others as stored.
        /// </summary>
        public int OriginalAmount = -1;

        public int HoursPurchased = -1;
        public int SecondsPurchased = -1;
        public long BaseTimestamp = -1;
        public long DateExpiration = -1;
        public int InventoryRoundId = -1;
        public int ItemId = -1;
        public long Amount = -1;
        public int CityId = -1;
        public int ModeId = -1;
        public int OtherXp;
        public int BingoXp;
        public VipXpReward VipXpReward;
        /// <summary>
        /// The global:: name refers to the ChestType enum rather than to this field of the same
        /// name, which gives a default of Free.
        /// </summary>
        public ChestType ChestType = global::BB.Features.Models.Rewards.ChestType.Free;
        public bool EmptyPrize;
        public RewardSize Size;
        /// <summary>
        /// Defaults to "regular" rather than null.
        /// </summary>
        public string ChestSkin = "regular";
        public string Type;
        public BragInfoDto Brag;
        public bool FirstPurchase;
        public float Weight;
        public string RewardString;
        public int CollectionItemId;
        public CityTier CityTier;
        public string InstanceName;
        public float Multiplier;
        public long InitialAmount;
        public int MilestoneId;
        public int SetId;
        public int CreditsReward;
        public int AlbumId;
        public int StickerIndex;
        public int ChefId;
        public bool FirstDishReadyToCook;
        public string AssetType;
        public int AlbumSetId;
        public bool IsNew;
        public bool IsIngredientFromUncookedDish;
        /// <summary>
        /// Child rewards when the owner is a RewardContainer; the Contains checks in
        /// RewardModelExtensions iterate this array, so it must be non-null for containers.
        /// </summary>
        public RewardModel[] Rewards;
        public string Title;
        public string Description;
        public RewardRarity Rarity;
        public int Sector;
        /// <summary>
        /// Nullable, so a missing base amount is distinct from 0; JackpotTileAmount and
        /// DiceMetaChallengeProgressPoints work the same way.
        /// </summary>
        public int? BaseAmount;
        public bool FromChest;
        public int ExpirationDays;

        public int LootTableId;
        public int LootTableItemId;
        public int LootPackageId;

        public FeaturedDockTopItem FeaturedDockTopItem;
        public int RewardModeNumber; //0 - default mode, 1+ - other modes
        public int? JackpotTileAmount;
        public RoomEventTypes PromoEventType;
        public RecompleteInfo Recomplete;
        public bool IsStarFeatureEnabled;
        public MetaChallengeOptionsModel MetaChallenge;
        public ScratchCardsOptionsModel ScratchCards;
        public BlastOptionsModel Blast;
        public DiceOptionsModel Dice;
        public ColoringOptionsModel Coloring;
        public CraftOptionsModel Craft;
        public MarketPromotionOptionsModel Market;
        public HiddenObjectsOptionsModel HiddenObjects;
        public PickPackOptionsModel PickPack;
        public PickCrabOptionsModel PickCrab;
        public PvpOptionsModel Pvp;
        public CardDiscountBoostOptionModel CardDiscountBoost;
        public bool IsTradable;
        public string SkinName;
        /// <summary>
        /// Read by IsPlayerTournamentBingoInflowPoints, which needs it non-null for
        /// PlayerTournamentPoints rewards.
        /// </summary>
        public PlayerTournamentOptionsModel PlayerTournament;
        public bool IsSpecialIngredient;
        public bool IsFeaturedIngredient;
        public string IngredientSignatureState;
        public string Asset;
        public bool ShareByDefault;
        public StagedChestRewardOptionsModel[] StagedChestOptions;
        public int[] ItemIds;
        public int ChestSummaryOrder;
        public int FeatureId;
        public int FeatureUniqueId;
        public bool ShowConfirmation;
        public int? DiceMetaChallengeProgressPoints;
        public bool IsExtraLoot;
        public ChefStoreBenefitOptionsModel ChefStoreBenefit;
        /// <summary>
        /// Any non-null value makes IsStyleUi true, whatever the reward type.
        /// </summary>
        public StyleUiModel StyleUi;
        public ChefTierProgressModel ChefTierProgress;
        public ChefTierLevelUpOptionsModel ChefTierLevelUpOptions;
        public ChefExtraDishRewardOptionsModel ChefExtraDishRewardOptions;
        public ChefExternalTipModel ChefTip;
        public PantryPassRewardOptionsModel PantryPass;
        public PantryPassBenefitRewardOptionsModel PantryPassBenefit;
        public bool IsBigWinJackpot;
        public bool AvailableInStore;
        public bool AvailableInBcsIndicationArea;
        public string StagedChestUuid;
        /// <summary>
        /// On a container, any positive count makes ContainsShuffle true.
        /// </summary>
        public int IngredientShufflesAmount;
        public bool IsLeaderBoardUnlocked;
        public ChooseYourRewardOptionsModel ChooseYourReward;
        public ChooseYourRewardChoiceOptionsModel ChooseYourRewardChoice;
        public string RecoveryId;

        /// <summary>
        /// ModeId defaults to -1, so an unset mode counts as any mode; e.g. -1 and 0 give true, and
        /// 2 gives false.
        /// </summary>
        public bool ForAnyMode => ModeId <= 0; //include unknown mode

        public FtueDto Ftue;
        public bool HideShareRewardPopup;
        public GradualUnlockTriggerModel GradualUnlock;
        public CollectionPassOptionsModel CollectionPass;

        /// <summary>
        /// ItemId is printed only when it is not -1. Every other listed key is always printed, even
        /// an Amount of -1, and Rewards goes through WithValues. Fields not named here, such as the
        /// nested option models, are left out.
        /// </summary>
        public override string ToString()
        {
            var builder = new ClassDescriptionBuilder();
            if (ItemId != -1)
            {
                builder.WithKeyValue("ItemId", ItemId);
            }

            return builder
                .WithKeyValue("Amount", Amount)
                .WithKeyValue("CollectionItemId", CollectionItemId)
                .WithKeyValue("CityId", CityId)
                .WithKeyValue("CityTier", CityTier)
                .WithKeyValue("SetId", SetId)
                .WithKeyValue("CreditsReward", CreditsReward)
                .WithKeyValue("AlbumId", AlbumId)
                .WithKeyValue("IsNew", IsNew)
                .WithKeyValue("IsIngredientFromUncookedDish", IsIngredientFromUncookedDish)
                .WithKeyValue("RewardModeNumber", RewardModeNumber)
                .WithKeyValue("LootTableId", LootTableId)
                .WithKeyValue("LootTableItemId", LootTableItemId)
                .WithKeyValue("LootPackageId", LootPackageId)
                .WithValues("Rewards", Rewards)
                .WithKeyValue("ChefId", ChefId)
                .WithKeyValue("FirstDishReadyToCook", FirstDishReadyToCook)
                .WithKeyValue("IsTradable", IsTradable)
                .WithKeyValue("Type", Type)
                .Build();
        }
    }
}
