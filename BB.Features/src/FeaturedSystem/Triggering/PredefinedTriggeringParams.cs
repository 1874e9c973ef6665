/*
 * Collects named triggering configurations for picking features, each made by chaining
 * TriggeringParamsBuilder calls: event triggers, feature types or subtypes, explicit feature ids,
 * item count and an active check. Five static methods each return a new, unbuilt builder, so
 * callers can add to it before building. DailyBonusPurchase holds one shared, unbuilt builder.
 * Every other static readonly field holds a finished TriggeringParams, built once when the type is
 * initialized. The three const ids feed only UserBanBuilder.
 */
using BB.Features.FeaturedSystem.Features;
using static BB.Features.FeaturedSystem.Features.FeatureType;

namespace BB.Features.FeaturedSystem.Triggering
{
    /// <summary>
    /// The readonly fields below are initialized in textual order the first time the class is used.
    /// If any Build call throws, the class fails with TypeInitializationException and every
    /// non-const member stays unusable for the rest of the process.
    /// </summary>
    public static class PredefinedTriggeringParams
    {
        /// <summary>
        /// These three ids are passed together to WithSpecifiedFeatures in UserBanBuilder. As const
        /// values they are copied into any referencing assembly at compile time, so changing one
        /// means rebuilding those assemblies.
        /// </summary>
        public const ulong AccountSuspendedFeatureId = 1333;
        public const ulong AccountFrozendFeatureId = 1332;
        public const ulong MaintenanceFeatureId = 220148;

        /// <summary>
        /// Combines the SystemUseOnly trigger and the Popup type with the three ids above, plus
        /// MultipleItems and CheckActive. Each call starts from its own new builder instance.
        /// </summary>
        public static TriggeringParamsBuilder UserBanBuilder()
        {
            return new TriggeringParamsBuilder(EventTrigger.SystemUseOnly)
                .WithFeatureTypes(FeatureType.Popup)
                .WithSpecifiedFeatures(new[] { AccountSuspendedFeatureId, AccountFrozendFeatureId, MaintenanceFeatureId })
                .MultipleItems().CheckActive();
        }

        /// <summary>
        /// Uses the same feature types and options as BackToLobbyBuilder. The trigger lists differ:
        /// this one has SystemUseOnly and SyncFriendsSuggestion, where BackToLobbyBuilder has
        /// BackToLobby and no SyncFriendsSuggestion.
        /// </summary>
        public static TriggeringParamsBuilder HudStartBuilder()
        {
            return new TriggeringParamsBuilder(EventTrigger.SystemUseOnly, EventTrigger.GameInit,
                    EventTrigger.GameInitPromos, EventTrigger.QuestCompletionDelivery,
                    EventTrigger.BffBoostUpdate, EventTrigger.SyncFriendsSuggestion)
                .WithFeatureTypes(FeatureType.Popup, FeatureType.Data, FeatureType.DeepLink)
                .MultipleItems().CheckActive();
        }

        public static TriggeringParamsBuilder BackToLobbyBuilder()
        {
            return new TriggeringParamsBuilder(EventTrigger.BackToLobby, EventTrigger.GameInit,
                    EventTrigger.GameInitPromos, EventTrigger.QuestCompletionDelivery,
                    EventTrigger.BffBoostUpdate)
                .WithFeatureTypes(FeatureType.Popup, FeatureType.Data, FeatureType.DeepLink)
                .MultipleItems().CheckActive();
        }

        /// <summary>
        /// Neither this method nor DiceMetaChallengeBuilder calls CheckActive, unlike the three
        /// builders above. Both ask for a single Popup item.
        /// </summary>
        public static TriggeringParamsBuilder OpenMetaChallengeBuilder()
        {
            return new TriggeringParamsBuilder(EventTrigger.OpenMetaChallenge)
                .WithFeatureTypes(FeatureType.Popup)
                .SingleItem();
        }

        /// <summary>
        /// Keeps the single-Popup shape of OpenMetaChallengeBuilder but adds the DiceMetaChallenge
        /// subtype and uses its own zero-balance trigger.
        /// </summary>
        public static TriggeringParamsBuilder DiceMetaChallengeBuilder()
        {
            return new TriggeringParamsBuilder(EventTrigger.DiceMetaChallengeZeroBalance)
                .WithFeatureTypes(FeatureType.Popup)
                .WithFeatureSubTypes(FeatureSubType.DiceMetaChallenge)
                .SingleItem();
        }
        
        /// <summary>
        /// Unlike the fields after it, this stores the builder itself rather than a built result.
        /// Every reader gets the same instance, whereas the factory methods above create a new
        /// builder per call, so callers call Build themselves.
        /// </summary>
        public static readonly TriggeringParamsBuilder DailyBonusPurchase = new TriggeringParamsBuilder(EventTrigger.SystemUseOnly)
            .WithFeatureTypes(FeatureType.ProductStore)
            .WithFeatureSubTypes(FeatureSubType.DailyBonus)
            .MultipleItems().CheckActive();

        /// <summary>
        /// default(FeatureSubType) is the enum's zero value, passed explicitly as the subtype
        /// filter. HotAirBalloon below uses the same pattern with its own feature type.
        /// </summary>
        public static readonly TriggeringParams AlertSpot = new TriggeringParamsBuilder(EventTrigger.SystemUseOnly)
            .WithFeatureTypes(FeatureType.AlertSpot)
            .WithFeatureSubTypes(default(FeatureSubType))
            .MultipleItems().CheckActive().Build();
        
        public static readonly TriggeringParams HotAirBalloon = new TriggeringParamsBuilder(EventTrigger.SystemUseOnly)
            .WithFeatureTypes(FeatureType.HotAirBalloon)
            .WithFeatureSubTypes(default(FeatureSubType))
            .MultipleItems().CheckActive().Build();

        /// <summary>
        /// Filters by trigger only, with no feature type or subtype. SlotsOutOfCoins and ShareLogin
        /// have the same shape.
        /// </summary>
        public static readonly TriggeringParams JoinBingo = new TriggeringParamsBuilder(EventTrigger.JoinBingoCityRoom)
            .MultipleItems().CheckActive().Build();

        public static readonly TriggeringParams QuestCompletion = new TriggeringParamsBuilder(EventTrigger.QuestCompletionDelivery)
            .WithFeatureTypes(FeatureType.Popup)
            .MultipleItems().CheckActive().Build();
        
        /// <summary>
        /// This is the only entry in the class that calls OrderByLastModified. It pairs that with
        /// SingleItem and a StoreWindow type with the ShadowCard subtype.
        /// </summary>
        public static readonly TriggeringParams SecondChance = new TriggeringParamsBuilder(EventTrigger.ShadowCardSecondChance)
            .WithFeatureTypes(FeatureType.StoreWindow)
            .WithFeatureSubTypes(FeatureSubType.ShadowCard)
            .OrderByLastModified()
            .SingleItem().Build();
        
        /// <summary>
        /// Uses the parameterless constructor, so no event trigger is given and selection is set
        /// through the subtype alone. Many entries further down use the same form.
        /// </summary>
        public static readonly TriggeringParams OutOfCredits = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.OutOfCredits)
            .MultipleItems().CheckActive().Build();
        
        public static readonly TriggeringParams SlotsOutOfCoins = new TriggeringParamsBuilder(EventTrigger.SlotsOutOfCoins)
            .MultipleItems().CheckActive().Build();
        
        public static readonly TriggeringParams SlotsOutOfCoinsExplanation = new TriggeringParamsBuilder(EventTrigger.SystemUseOnly)
            .WithFeatureSubTypes(FeatureSubType.SlotsOutOfCoinsExplanation)
            .MultipleItems().CheckActive().Build();

        public static readonly TriggeringParams SlotsFreeSpinsForever = new TriggeringParamsBuilder(EventTrigger.SystemUseOnly)
            .WithFeatureSubTypes(FeatureSubType.SlotsFreeSpinsForever)
            .MultipleItems().CheckActive().Build();
        
        public static readonly TriggeringParams ShareLogin = new TriggeringParamsBuilder(EventTrigger.LoginPromptShare)
            .MultipleItems().CheckActive().Build();
        
        /// <summary>
        /// These three PopupDisplay entries share one shape, a single item with no CheckActive, and
        /// differ only in their trigger.
        /// </summary>
        public static readonly TriggeringParams DenyOpenGiftCenter = new TriggeringParamsBuilder(EventTrigger.DenyOpenGiftCenter)
            .WithFeatureTypes(FeatureType.PopupDisplay)
            .SingleItem().Build();
        
        public static readonly TriggeringParams DenyOpenInviteFriendsInBingoPoints = new TriggeringParamsBuilder(EventTrigger.DenyOpenBingoPoints)
            .WithFeatureTypes(FeatureType.PopupDisplay)
            .SingleItem().Build();
        
        public static readonly TriggeringParams NoFriendsPermission = new TriggeringParamsBuilder(EventTrigger.NoFriendsPermission)
            .WithFeatureTypes(FeatureType.PopupDisplay)
            .SingleItem().Build();
        
        /// <summary>
        /// The four login-prompt entries call neither SingleItem, MultipleItems nor CheckActive.
        /// Those settings are left at whatever TriggeringParamsBuilder starts with.
        /// </summary>
        public static readonly TriggeringParams SendGiftFacebookLogin = new TriggeringParamsBuilder(EventTrigger.LoginPromptSendGift)
            .WithFeatureTypes(FeatureType.Popup)
            .Build();
        
        public static readonly TriggeringParams InviteFriendsFacebookLogin = new TriggeringParamsBuilder(EventTrigger.LoginPromptInviteFriends)
            .WithFeatureTypes(FeatureType.Popup)
            .Build();
        
        public static readonly TriggeringParams LoginSuggestion = new TriggeringParamsBuilder(EventTrigger.LoginSuggestion)
            .WithFeatureTypes(FeatureType.Popup)
            .Build();
        
        public static readonly TriggeringParams SyncFacebook = new TriggeringParamsBuilder(EventTrigger.LoginPromptSync)
            .WithFeatureTypes(FeatureType.Popup)
            .Build();
        
        public static readonly TriggeringParams JoinElite = new TriggeringParamsBuilder(EventTrigger.SubscriptionEntry)
            .WithFeatureTypes(FeatureType.ProductStore)
            .WithFeatureSubTypes(FeatureSubType.Subscription)
            .SingleItem().Build();
        
        public static readonly TriggeringParams WelcomeEliteBoostFirst = new TriggeringParamsBuilder(EventTrigger.EliteBoostPurchaseFirst)
            .WithFeatureTypes(FeatureType.Popup)
            .SingleItem().Build();
        
        public static readonly TriggeringParams WelcomeEliteBoost = new TriggeringParamsBuilder(EventTrigger.EliteBoostPurchase)
            .WithFeatureTypes(FeatureType.Popup)
            .SingleItem().Build();
        
        /// <summary>
        /// Carries a trigger and nothing else, the smallest configuration in this class.
        /// </summary>
        public static readonly TriggeringParams ClientUpdate = new TriggeringParamsBuilder(EventTrigger.EventMapClientUpdate)
            .Build();
        
        /// <summary>
        /// OutOfCurrencyPopup and OutOfCurrencyPopupDisplay share the OutOfCurrency trigger and
        /// differ only in Popup versus PopupDisplay type. A caller picks the variant by choosing
        /// the field.
        /// </summary>
        public static readonly TriggeringParams OutOfCurrencyPopup = new TriggeringParamsBuilder(EventTrigger.OutOfCurrency)
            .WithFeatureTypes(FeatureType.Popup)
            .Build();
        
        public static readonly TriggeringParams OutOfCurrencyPopupDisplay = new TriggeringParamsBuilder(EventTrigger.OutOfCurrency)
            .WithFeatureTypes(FeatureType.PopupDisplay)
            .Build();
        
        public static readonly TriggeringParams OutOfCreditsPopupDisplay = new TriggeringParamsBuilder(EventTrigger.OutOfCredits)
            .WithFeatureTypes(FeatureType.PopupDisplay)
            .Build();
        
        /// <summary>
        /// Has the same shape as DailyBonusPurchase but is already built, and uses the
        /// TournamentEntry subtype instead.
        /// </summary>
        public static readonly TriggeringParams TournamentEntryPurchase = new TriggeringParamsBuilder(EventTrigger.SystemUseOnly)
            .WithFeatureTypes(FeatureType.ProductStore)
            .WithFeatureSubTypes(FeatureSubType.TournamentEntry)
            .MultipleItems().CheckActive().Build();
        
        /// <summary>
        /// The four album entries share one shape, a single Popup item with no CheckActive, and
        /// differ only in their trigger.
        /// </summary>
        public static readonly TriggeringParams AlbumCraftingIsDisabled = new TriggeringParamsBuilder(EventTrigger.AlbumCraftingIsDisabled)
            .WithFeatureTypes(FeatureType.Popup)
            .SingleItem().Build();
        
        public static readonly TriggeringParams AlbumIsUnderMaintenance = new TriggeringParamsBuilder(EventTrigger.AlbumIsUnderMaintenance)
            .WithFeatureTypes(FeatureType.Popup)
            .SingleItem().Build();

        public static readonly TriggeringParams AlbumIsClosed = new TriggeringParamsBuilder(EventTrigger.AlbumIsClosed)
            .WithFeatureTypes(FeatureType.Popup)
            .SingleItem().Build();
        
        public static readonly TriggeringParams AlbumTrophyInfo = new TriggeringParamsBuilder(EventTrigger.AlbumTrophy)
            .WithFeatureTypes(FeatureType.Popup)
            .SingleItem().Build();
        
        /// <summary>
        /// The only entry using the Skin type. Nothing beyond the trigger and type is set.
        /// </summary>
        public static readonly TriggeringParams SkinConfig = new TriggeringParamsBuilder(EventTrigger.SystemUseOnly)
            .WithFeatureTypes(FeatureType.Skin)
            .Build();
        
        /// <summary>
        /// Lists two triggers alongside one subtype. The related ChefIsClosed just below has no
        /// trigger at all.
        /// </summary>
        public static readonly TriggeringParams ChefUnderMaintenance = new TriggeringParamsBuilder(EventTrigger.ChefOpen,
                EventTrigger.ChefCook)
            .WithFeatureSubTypes(FeatureSubType.ChefMaintanence)
            .Build();
        
        public static readonly TriggeringParams ChefIsClosed = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.ChefIsClosed)
            .Build();
        
        /// <summary>
        /// Both Chef banner entries use the Embedded type with a subtype and CheckActive, and make
        /// no item-count call.
        /// </summary>
        public static readonly TriggeringParams ChefPromoBanners = new TriggeringParamsBuilder()
            .WithFeatureTypes(FeatureType.Embedded)
            .WithFeatureSubTypes(FeatureSubType.ChefPromoBanner)
            .CheckActive()
            .Build();
        
        public static readonly TriggeringParams ChefLeaderBoardBanners = new TriggeringParamsBuilder()
            .WithFeatureTypes(FeatureType.Embedded)
            .WithFeatureSubTypes(FeatureSubType.ChefLeaderBordBanner)
            .CheckActive()
            .Build();
        /// <summary>
        /// All five PlayerTournament entries pass only a subtype to the parameterless constructor.
        /// Only PlayerTournamentNotEligible also calls CheckActive.
        /// </summary>
        public static readonly TriggeringParams PlayerTournamentMaintenance = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.PlayerTournamentMaintenance)
            .Build();
        
        public static readonly TriggeringParams PlayerTournamentClosed = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.PlayerTournamentClosed)
            .Build();
        
        public static readonly TriggeringParams PlayerTournamentNotEligible = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.PlayerTournamentNotEligible)
            .CheckActive()
            .Build();

        public static readonly TriggeringParams PlayerTournamentPopupOpen = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.PlayerTournamentPopupOpen)
            .Build();
        
        public static readonly TriggeringParams PlayerTournamentPopupClose = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.PlayerTournamentPopupClose)
            .Build();

        /// <summary>
        /// The Piggy, EndRound and tile-store-opening entries below all select by subtype alone and
        /// check activity.
        /// </summary>
        public static readonly TriggeringParams PiggyClosed = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.PiggyClose)
            .CheckActive()
            .Build();
        
        public static readonly TriggeringParams PiggyPurchased = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.PiggyAfterPurchase)
            .CheckActive()
            .Build();

        public static readonly TriggeringParams EndRound = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.EndRound)
            .CheckActive()
            .Build();
        
        public static readonly TriggeringParams OpenTileStore = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.OpenTileStore)
            .CheckActive()
            .Build();
          
         public static readonly TriggeringParams OpenPowerupTileStore = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.OpenPowerupTileStore)
            .CheckActive()
            .Build();
        
        /// <summary>
        /// OpenTileStore and OpenPowerupTileStore select by subtype, but this closing entry selects
        /// by the CloseTileStore trigger instead.
        /// </summary>
        public static readonly TriggeringParams CloseTileStore = new TriggeringParamsBuilder(EventTrigger.CloseTileStore)
            .CheckActive()
            .Build();

        /// <summary>
        /// These Chef entries, together with ChefIngredientNotTradable further down, pass a trigger
        /// and CheckActive and set no type or subtype.
        /// </summary>
        public static readonly TriggeringParams ChefLeaderBoardIsClosed = new TriggeringParamsBuilder(EventTrigger.ChefLeaderBoardIsClosed)
            .CheckActive().Build();
        
        public static readonly TriggeringParams ChefGardenPageIsClosed = new TriggeringParamsBuilder(EventTrigger.ChefGardenPageIsClosed)
            .CheckActive().Build();
        
        public static readonly TriggeringParams ChefSpecialDishVideo = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.ChefSpecialDishVideo)
            .CheckActive()
            .Build();
        
        
        public static readonly TriggeringParams ChefIngredientNotTradable = new TriggeringParamsBuilder(EventTrigger.ChefIngredientNotTradable)
            .CheckActive().Build();
        
        /// <summary>
        /// Adds only a Popup type to its trigger, with no item-count call.
        /// </summary>
        public static readonly TriggeringParams BuyCardScreen = new TriggeringParamsBuilder(EventTrigger.BuyCardScreen)
            .WithFeatureTypes(FeatureType.Popup)
            .CheckActive().Build();
        
        /// <summary>
        /// The bare Data refers to FeatureType.Data through the using static import at the top.
        /// This is the only place here that relies on that import.
        /// </summary>
        public static readonly TriggeringParams OpenFriendsCenter = new TriggeringParamsBuilder(EventTrigger.SyncFriendsSuggestion)
            .WithFeatureTypes(Data)
            .CheckActive().Build();

        public static readonly TriggeringParams CloseFriendsCenter = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.CloseFriendsCenter)
            .CheckActive()
            .Build();
        
        /// <summary>
        /// The only entry using IconPopup, paired with the SocialBubble subtype.
        /// </summary>
        public static readonly TriggeringParams SocialBubbleFeature = new TriggeringParamsBuilder()
            .WithFeatureTypes(FeatureType.IconPopup)
            .WithFeatureSubTypes(FeatureSubType.SocialBubble)
            .CheckActive()
            .Build();
       
        public static readonly TriggeringParams NewFriendsCenterFeature = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.NewFriendsCenterFeature)
            .CheckActive()
            .Build();

        /// <summary>
        /// Opening selects by the OpenTeams trigger while CloseTeams below selects by subtype, the
        /// same split as the tile-store pair.
        /// </summary>
        public static readonly TriggeringParams OpenTeams = new TriggeringParamsBuilder(EventTrigger.OpenTeams)
            .CheckActive().Build();
        
        public static readonly TriggeringParams CloseTeams = new TriggeringParamsBuilder()
            .WithFeatureSubTypes(FeatureSubType.CloseTeams)
            .CheckActive()
            .Build();
    }
}
