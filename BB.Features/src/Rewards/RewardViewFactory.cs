/*
 * Builds the on-screen view for a reward by choosing between a fixed prefab path, a remote
 * resource node, or one of many injected feature view factories, based on the reward type.
 * CreateAsync and CreatePreloadedView wrap the synchronous Create overload. When preloading is
 * enabled, StyleUi rewards go straight to the StyleUi factory. Everything else is built by Create,
 * on a background thread in the async case. Create(RewardModel, Size) tries a StyleUi remote view
 * first, then the RewardsPathsMap prefab table, then a switch that passes the reward's item id or
 * options to the matching factory. A second Create overload dispatches from a RewardType plus an
 * Options bag, IsSupported reports which rewards can be built, and the private helpers return an
 * empty container view instead of null when their lookup fails.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.Bee.Common;
using BB.Features.Boosts.Models;
using BB.Features.Chat.Emoticons.Views;
using BB.Features.Chef.External.Rewards;
using BB.Features.CollectionPass.Common;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Craft.Common.Resources;
using BB.Features.Dice.Common.Factories;
using BB.Features.GemsCards;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Joker;
using BB.Features.Joker.Views.Reward;
using BB.Features.MetaChallenge.Common;
using BB.Features.Models.Rewards;
using BB.Features.OneReward;
using BB.Features.PickCrab.Common.Resources;
using BB.Features.PickPack.Factories;
using BB.Features.PlayerTournament.Common.Factories;
using BB.Features.PowerUps;
using BB.Features.PowerUps.Models;
using BB.Features.Pvp.Core.Factories;
using BB.Features.Rewards.Views;
using BB.Features.Rewards.Views.RewardContainer;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.Blast.Common.Factories;
using BB.Features.Balloons.Common;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Settings;
using BB.Features.StyleUi.Views;
using BB.Features.Thanksgiving.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Features.Rewards
{
    /// <summary>
    /// Keeps no mutable instance state: every field is readonly and set once in the constructor, so
    /// separate calls do not affect each other through this object. Each public Create path either
    /// returns a view or throws InvalidOperationException for a type it does not handle.
    /// </summary>
    public class RewardViewFactory : IRewardViewFactory
    {
        /// <summary>
        /// Prefab holding one icon per bingo mode inside an "iconsStates" control node.
        /// CreateFreeRoundPerMode shows one state of it and uses the plain BingoRound prefab
        /// instead for negative modes.
        /// </summary>
        private const string FreeRoundPerModePath = "builtin/features/elements/rewards/free_round_per_mode.object";

        /// <summary>
        /// Maps reward types that need no per-item data to a fixed prefab. Create(RewardModel,
        /// Size) checks this table before its switch, so a listed type gets the prefab view there
        /// unless a StyleUi remote view was returned first. IsSupported treats every key as
        /// supported. Several types share a path: both tournament entry types load
        /// tournament.object, and Subscription and BoostEliteConsumable both load elite.object.
        /// </summary>
        private static readonly Dictionary<RewardType, string> RewardsPathsMap = new Dictionary<RewardType, string>()
        {
            {RewardType.UnlockCity, "builtin/features/elements/rewards/access.object"},
            {RewardType.Coins, "builtin/features/elements/rewards/coins.object"},
            {RewardType.Credits, "builtin/features/elements/rewards/credits.object"},
            {RewardType.DailyCoins, "builtin/features/elements/rewards/daily_coins_new.object"},
            {RewardType.DailyCredits, "builtin/features/elements/rewards/daily_credits_new.object"},
            {RewardType.Subscription, "builtin/features/elements/rewards/elite.object"},
            {RewardType.BingoRound, "builtin/features/elements/rewards/free_round.object"},
            {RewardType.TurnInBonus, "builtin/features/elements/rewards/gold_plus.object"},
            {RewardType.Keys, "builtin/features/elements/rewards/keysgroup.object"},
            {RewardType.Xp, "builtin/features/elements/rewards/morexp.object"},
            {RewardType.SlotSpins, "builtin/features/elements/rewards/slots.object"},
            {RewardType.TournamentEntry, "builtin/features/elements/rewards/tournament.object"},
            {RewardType.TournamentPurchaseEntry, "builtin/features/elements/rewards/tournament.object"},
            {RewardType.BigWheel, "builtin/features/elements/rewards/wheel.object"},
            {RewardType.BoostEliteConsumable, "builtin/features/elements/rewards/elite.object"},
            {RewardType.DailyBonusSpinPurchased, "builtin/features/elements/rewards/daily_wheel_gold.object"},
            {RewardType.Stars, "builtin/features/elements/rewards/stars.object"}
        };

        /// <summary>
        /// Handed to nodes built directly in this class and to ContextMarshaller when an unused
        /// prefab instance is disposed.
        /// </summary>
        private readonly Game _game;
        /// <summary>
        /// Instantiates prefab views either by asset path or by view interface type.
        /// </summary>
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Passed to each RemoteResourceNode built in CreateRemoteRewardView, which serves the
        /// frame and dauber rewards.
        /// </summary>
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IPowerUpViewsFactory _powerUpViewsFactory;
        private readonly IBadgeViewFactory _badgeViewFactory;
        private readonly IStickerRewardViewFactory _stickerRewardViewFactory;
        private readonly IChefRewardViewFactory _chefRewardViewFactory;
        private readonly IRewardContainerViewFactory _rewardContainerViewFactory;
        private readonly ICollectionItemViewFactory _collectionItemViewFactory;
        private readonly IOneRewardTierViewFactory _oneRewardTierViewFactory;
        private readonly IMetaChallengeRewardViewFactory _metaChallengeRewardViewFactory;
        private readonly ITournamentRewardViewFactory _tournamentRewardViewFactory;
        private readonly IGemsCardsRewardsViewFactory _gemsCardsRewardsViewFactory;
        private readonly IJokerRewardViewFactory _jokerRewardViewFactory;
        private readonly IScratchCardsRewardViewFactory _scratchCardsRewardViewFactory;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
        private readonly IBlastRewardViewFactory _blastRewardViewFactory;
        private readonly IDiceMetaChallengeRewardViewFactory _diceMetaChallengeRewardViewFactory;
        private readonly IBeeRewardViewFactory _beeRewardViewFactory;
        private readonly IThanksgivingRewardViewFactory _thanksgivingRewardViewFactory;
        private readonly IDiceViewsFactory _diceViewsFactory;
        private readonly IColoringRewardViewFactory _coloringRewardViewFactory;
        private readonly IPickPackRewardsViewFactory _pickPackViewsFactory;
        private readonly IHiddenObjectsRewardViewFactory _hiddenObjectsViewFactory;
        private readonly IBalloonsRewardViewFactory _balloonsRewardViewFactory;
        private readonly ICraftRewardViewFactory _craftRewardViewFactory;
        private readonly IPvpRewardViewsFactory _pvpRewardViewsFactory;
        private readonly IPickCrabRewardViewFactory _pickCrabRewardViewFactory;
        private readonly ICollectionPassRewardViewFactory _collectionPassRewardViewFactory;
        /// <summary>
        /// Decides whether StyleUi rewards take the StyleUi factory's preloading route in
        /// CreateAsync and CreatePreloadedView. Create does not read it and tries a StyleUi remote
        /// view regardless.
        /// </summary>
        private readonly IStyleUiPreloadingSettings _styleUiPreloadingSettings;

        /// <summary>
        /// Stores each dependency without null checks. A null dependency only fails when a reward
        /// type that routes to it is built.
        /// </summary>
        public RewardViewFactory(Game game, IUiFactory uiFactory, IRemoteResourceLoader remoteResourceLoader, IPowerUpViewsFactory powerUpViewsFactory, IBadgeViewFactory badgeViewFactory, IStickerRewardViewFactory stickerRewardViewFactory, IChefRewardViewFactory chefRewardViewFactory, IRewardContainerViewFactory rewardContainerViewFactory, ICollectionItemViewFactory collectionItemViewFactory, IOneRewardTierViewFactory oneRewardTierViewFactory, IMetaChallengeRewardViewFactory metaChallengeRewardViewFactory, ITournamentRewardViewFactory tournamentRewardViewFactory, IGemsCardsRewardsViewFactory gemsCardsRewardsViewFactory, IJokerRewardViewFactory jokerRewardViewFactory, IScratchCardsRewardViewFactory scratchCardsRewardViewFactory, IStyleUiViewFactory styleUiViewFactory, IBlastRewardViewFactory blastRewardViewFactory, IDiceMetaChallengeRewardViewFactory diceMetaChallengeRewardViewFactory, IBeeRewardViewFactory beeRewardViewFactory, IThanksgivingRewardViewFactory thanksgivingRewardViewFactory, IDiceViewsFactory diceViewsFactory, IColoringRewardViewFactory coloringRewardViewFactory, IPickPackRewardsViewFactory pickPackViewsFactory, IHiddenObjectsRewardViewFactory hiddenObjectsViewFactory, IBalloonsRewardViewFactory balloonsRewardViewFactory, ICraftRewardViewFactory craftRewardViewFactory, IPvpRewardViewsFactory pvpRewardViewsFactory, IStyleUiPreloadingSettings styleUiPreloadingSettings, IPickCrabRewardViewFactory pickCrabRewardViewFactory, ICollectionPassRewardViewFactory collectionPassRewardViewFactory)
        {
            _game = game;
            _uiFactory = uiFactory;
            _remoteResourceLoader = remoteResourceLoader;
            _powerUpViewsFactory = powerUpViewsFactory;
            _badgeViewFactory = badgeViewFactory;
            _stickerRewardViewFactory = stickerRewardViewFactory;
            _chefRewardViewFactory = chefRewardViewFactory;
            _rewardContainerViewFactory = rewardContainerViewFactory;
            _collectionItemViewFactory = collectionItemViewFactory;
            _oneRewardTierViewFactory = oneRewardTierViewFactory;
            _metaChallengeRewardViewFactory = metaChallengeRewardViewFactory;
            _tournamentRewardViewFactory = tournamentRewardViewFactory;
            _gemsCardsRewardsViewFactory = gemsCardsRewardsViewFactory;
            _jokerRewardViewFactory = jokerRewardViewFactory;
            _scratchCardsRewardViewFactory = scratchCardsRewardViewFactory;
            _styleUiViewFactory = styleUiViewFactory;
            _blastRewardViewFactory = blastRewardViewFactory;
            _diceMetaChallengeRewardViewFactory = diceMetaChallengeRewardViewFactory;
            _beeRewardViewFactory = beeRewardViewFactory;
            _thanksgivingRewardViewFactory = thanksgivingRewardViewFactory;
            _diceViewsFactory = diceViewsFactory;
            _coloringRewardViewFactory = coloringRewardViewFactory;
            _pickPackViewsFactory = pickPackViewsFactory;
            _hiddenObjectsViewFactory = hiddenObjectsViewFactory;
            _balloonsRewardViewFactory = balloonsRewardViewFactory;
            _craftRewardViewFactory = craftRewardViewFactory;
            _pvpRewardViewsFactory = pvpRewardViewsFactory;
            _pickCrabRewardViewFactory = pickCrabRewardViewFactory;
            _collectionPassRewardViewFactory = collectionPassRewardViewFactory;
            _styleUiPreloadingSettings = styleUiPreloadingSettings;
        }

        /// <summary>
        /// Returns an incomplete result instead of a view when the StyleUi factory does not
        /// complete or when cancellation is requested, so callers must check IsCompleted before
        /// reading Result.
        /// </summary>
        public async Task<OperationResult<IContentView>> CreateAsync(RewardModel reward, CancellationToken cancellationToken, Size size = new Size(), RewardDestination? rewardDestination = null)
        {
            // With preloading disabled, StyleUi rewards skip this branch and reach Create below,
            // which still tries TryCreateRemoteView first.
            if (reward.IsStyleUi() && _styleUiPreloadingSettings.IsPreloadingEnabled)
            {
                var result = await _styleUiViewFactory.CreateViewAsync(reward.Options.StyleUi, cancellationToken);
                // Re-wraps the StyleUi result as an IContentView result. A completed result keeps
                // its view, and any other outcome becomes an empty, incomplete result.
                return result.IsCompleted
                    ? new OperationResult<IContentView>(result.Result)
                    : new OperationResult<IContentView>();
            }
            
            // Runs the synchronous Create off the calling thread, so every feature factory that
            // Create reaches runs on that background thread for this path.
            var backgroundThreadResult = await AsyncOps.TryOnBackgroundThread(() => Create(reward, size, rewardDestination), cancellationToken);
            
            // The view can finish building after the token was cancelled. The caller has given up
            // on it at that point, so nobody else would release it.
            if (backgroundThreadResult.IsCompleted && cancellationToken.IsCancellationRequested)
            {
                // Disposes the finished view here because returning an incomplete result drops the
                // only reference to it.
                backgroundThreadResult.Result.Dispose();
                return new OperationResult<IContentView>();
            }
            // Returned unchanged otherwise, including an incomplete result when the background
            // operation did not complete.
            return backgroundThreadResult;
        }

        /// <summary>
        /// Synchronous counterpart of CreateAsync for callers that expect StyleUi views to be
        /// preloaded already. Non-StyleUi rewards are built inline on the calling thread and
        /// wrapped as a result carrying the view. An exception from Create, such as one for an
        /// unknown type, reaches the caller directly.
        /// </summary>
        public OperationResult<IContentView> CreatePreloadedView(RewardModel reward, Size size = new Size(), RewardDestination? rewardDestination = null)
        {
            if (reward.IsStyleUi() && _styleUiPreloadingSettings.IsPreloadingEnabled)
            {
                // Unlike CreateAsync, this takes no token and does not wait, so the StyleUi
                // factory must be able to answer from what it has already loaded.
                var result = _styleUiViewFactory.CreatePreloadedView(reward.Options.StyleUi);
                return result.IsCompleted 
                    ? new OperationResult<IContentView>(result.Result) 
                    : new OperationResult<IContentView>();
            }
            return new OperationResult<IContentView>(Create(reward, size, rewardDestination));
        }

        /// <summary>
        /// Passes Size.Empty on to the feature factories. CreateRemoteRewardView sets explicit
        /// bounds only when Size.IsValueZero reports that size as non-zero.
        /// </summary>
        public IContentView Create(RewardModel reward, RewardDestination? rewardDestination = null)
        {
            return Create(reward, Size.Empty, rewardDestination);
        }

        /// <summary>
        /// Resolves the view in three stages: a StyleUi remote view, then a fixed prefab from
        /// RewardsPathsMap, then a per-type switch. The first stage that applies wins, and an
        /// unhandled type throws InvalidOperationException. Feature factories receive the size
        /// unchanged, and some also receive rewardDestination.
        /// </summary>
        public IContentView Create(RewardModel reward, Size size, RewardDestination? rewardDestination = null)
        {
            // If the StyleUi factory cannot create a remote view, the reward falls through and is
            // handled by its ordinary Type like any other reward.
            if (reward.IsStyleUi() && _styleUiViewFactory.TryCreateRemoteView(reward.Options.StyleUi, size, out var styleRemoteView))
            {
                return styleRemoteView;
            }
            
            var type = reward.Type;
            // The table lookup comes before the switch, so adding a type to RewardsPathsMap
            // redirects it to the prefab even if the switch has a case for it.
            if (RewardsPathsMap.TryGetValue(type, out var rewardPath))
            {
                var view = _uiFactory.Create<IRewardItemContentView>(rewardPath);
                // Tags the prefab's content with the reward type under "reward_type" only when it
                // has no id yet, so one shared prefab path can still be told apart by type.
                view.Content.SetIdIfEmpty("reward_type", type);
                return view;
            }
            
            switch (type)
            {
                case RewardType.Powerups:
                    // ItemId is cast straight to PowerUpType. An enum cast does not check the
                    // value, so an unknown id reaches the power-up factory unchanged.
                    return _powerUpViewsFactory.CreateIconView((PowerUpType) reward.ItemId);

                case RewardType.BoostDaubAlert:
                case RewardType.BoostEliteConsumable:
                case RewardType.BoostDoubleXp:
                case RewardType.SpeedUpBoost:
                case RewardType.HammerMoreSuperSymbolsBoost:
                case RewardType.WomenSoccerBoost:
                    // Casting RewardType to BoostType keeps only the numeric value, so these cases
                    // work only while each listed RewardType member has the same number as its
                    // BoostType counterpart.
                    return _badgeViewFactory.CreateBoostBadge((BoostType) type);

                case RewardType.Collection:
                case RewardType.FreeCollection:
                    // Both the paid and free collection variants render the same item view, chosen
                    // by ItemId and scaled to size.
                    return _collectionItemViewFactory.CreateCollectionItemView(reward.ItemId, size);

                case RewardType.FreeRoundPerMode:
                    // RewardModeNumber picks the per-mode icon. A negative number falls back to
                    // the plain bingo round prefab inside the helper.
                    return CreateFreeRoundPerMode(reward.Options.RewardModeNumber);

                case RewardType.Frame:
                {
                    // The asset path is built from the item id; for example, ItemId 42 gives
                    // "dynamic/features/frames/42/frame.object", loaded remotely.
                    var path = $"dynamic/features/frames/{reward.ItemId}/frame.object";
                    return CreateRemoteRewardView(path, size);
                }
                case RewardType.Dauber:
                {
                    var path = $"dynamic/features/daubers/{reward.ItemId}/dauber.object";
                    var view = CreateRemoteRewardView(path, size);
                    // Tints the dauber with the fixed default color. The Options overload uses the
                    // caller's color instead.
                    view.Content.TransformModel.Color = RewardsConstants.DefaultDauberColor;
                    return view;
                }

                case RewardType.Smilie:
                    // A smiley whose id matches no emoticon node still returns a view, just an
                    // empty one.
                    return CreateSmileyView(reward.ItemId);

                case RewardType.StatusPoints:
                case RewardType.RewardCredits:
                    // Both types share one tier view, and no amount, id or size from the reward is
                    // passed on.
                    return _oneRewardTierViewFactory.Create();

                case RewardType.AlbumSticker:
                    return _stickerRewardViewFactory.Create(AlbumStickerOptions.CreateFromReward(reward), size);

                case RewardType.ChefIngredient:
                    // A null destination becomes the enum's default, numeric zero, through
                    // GetValueOrDefault.
                    return _chefRewardViewFactory.CreateIngredientView(ChefIngredientOptions.CreateFromReward(reward), size, rewardDestination.GetValueOrDefault());

                case RewardType.RewardContainer:
                    // A null destination is replaced explicitly by RewardDestination.Default here,
                    // unlike the chef ingredient case above.
                    return _rewardContainerViewFactory.CreateRewardContainer(RewardContainerOptions.CreateFromReward(reward), rewardDestination ?? RewardDestination.Default, size);

                case RewardType.MetaChallengePoints:
                    // Only the meta challenge id from the reward options picks the icon.
                    return _metaChallengeRewardViewFactory.Create(reward.Options.MetaChallenge.Id, size);
                
                case RewardType.DiceMetaChallengePoints:
                    // The two dice meta challenge types go to the dice-specific factory here, each
                    // to its own icon method.
                    return _diceMetaChallengeRewardViewFactory.CreateDiceMetaRewardIcon(reward.Options.MetaChallenge.Id, size);
                
                case RewardType.DiceMetaChallengeProgressPoints:
                    return _diceMetaChallengeRewardViewFactory.CreateDiceMetaProgressPointsRewardIcon(reward.Options.MetaChallenge.Id, size);

                case RewardType.PlayerTournamentPoints:
                    // The theme id and inflow type together select the tournament points icon.
                    return _tournamentRewardViewFactory.Create(reward.Options.PlayerTournament.ThemeId,
                        reward.Options.PlayerTournament.InflowType, size);

                case RewardType.GemsCardsItems:
                    return _gemsCardsRewardsViewFactory.Create(reward.Options.SkinName, size);

                case RewardType.AlbumJoker:
                    // The album id from the options identifies the joker, and the feature type is
                    // fixed to Album.
                    return _jokerRewardViewFactory.Create(reward.Options.AlbumId, JokerFeatureType.Album, size);

                case RewardType.ScratchCardsPoints:
                    return _scratchCardsRewardViewFactory.Create(ScratchCardsOptions.CreateFromReward(reward), size);

                case RewardType.BlastPoints:
                    return _blastRewardViewFactory.Create(BlastOptions.CreateFromReward(reward), size);
                
                case RewardType.BlastDaubPoints:
                    return _blastRewardViewFactory.CreateDaub(BlastOptions.CreateFromReward(reward), size);

                case RewardType.BeeExtraLives:
                    // The life view gets the reward amount and no size, unlike the neighbouring
                    // cases.
                    return _beeRewardViewFactory.CreateLifeView(reward.Amount);

                case RewardType.BeeFastModeBoost:
                    return _beeRewardViewFactory.CreateFastModeBoostView(size);

                case RewardType.ThanksgivingProgressBoost:
                    return _thanksgivingRewardViewFactory.CreateProgressBoostView(size);

                case RewardType.DiceRolls:
                    return _diceViewsFactory.CreateRollRewardView(reward.Options.Dice.ThemeName, size);

                case RewardType.DicePoints:
                    return _diceViewsFactory.CreatePointsRewardView(reward.Options.Dice.ThemeName, size);

                case RewardType.ColoringItem:
                    return _coloringRewardViewFactory.CreateColoringItemView(reward.Options.Coloring.ThemeId, size);
                
                case RewardType.ColoringPack:
                    // Uses the pack key rather than the theme id used by the other coloring cases.
                    return _coloringRewardViewFactory.CreatePackView(reward.Options.Coloring.PackKey, size);

                case RewardType.DoubleDiceBoost:
                    return _diceViewsFactory.CreateDoubleDiceBoostView(size);

                case RewardType.ColoringDaubPoints:
                    return _coloringRewardViewFactory.CreateDaubPointsView(reward.Options.Coloring.ThemeId, size);

                case RewardType.ChefGardenWateringMultiplierBoost:
                    return _chefRewardViewFactory.CreateGardenWateringMultiplierBoostView(size);

                case RewardType.ChefGardenAutoWateringBoost:
                    return _chefRewardViewFactory.CreateGardenAutoWateringBoostView(size);

                case RewardType.PickPackPoints:
                    return _pickPackViewsFactory.CreatePointsRewardView(reward.Options.PickPack.ThemeName, size);
                
                case RewardType.HiddenObjectsSymbols:
                    return _hiddenObjectsViewFactory.CreateSymbolsView(reward.Options.HiddenObjects.ThemeId, size);
                
                case RewardType.HiddenObjectsHints:
                    return _hiddenObjectsViewFactory.CreateHintsView(reward.Options.HiddenObjects.ThemeId, size);
                
                case RewardType.BalloonsBoost:
                    return _balloonsRewardViewFactory.CreateBalloonsBoostRewardView(size);

                case RewardType.CraftSymbols:
                    return _craftRewardViewFactory.CreateCraftRewardView(reward.Options.Craft.ThemeName, size);

                case RewardType.CraftMarketCurrency:
                    return _craftRewardViewFactory.CreateCraftMarketCurrencyView(reward.Options.Craft.ThemeName, size);

                case RewardType.PvpPoints:
                    return _pvpRewardViewsFactory.CreatePointsView(reward.Options.Pvp.ThemeName, size);
                
                case RewardType.PvpTickets:
                    return _pvpRewardViewsFactory.CreateTicketRewardView(reward.Options.Pvp.ThemeName, size);
                
                case RewardType.PvpProgressPoints:
                    return _pvpRewardViewsFactory.CreateProgressPointsRewardView(reward.Options.Pvp.ThemeName, size);
                
                case RewardType.PickCrabExtraPick:
                    return _pickCrabRewardViewFactory.CreateExtraPickRewardView(reward.Options.PickCrab.ThemeName, size);
                
                case RewardType.PickCrabProgress:
                    return _pickCrabRewardViewFactory.CreateProgressSymbolRewardView(reward.Options.PickCrab.ThemeName, size);
                
                case RewardType.PickCrabSymbols:
                    return _pickCrabRewardViewFactory.CreateSymbolsRewardView(reward.Options.PickCrab.ThemeName, size);
                
                case RewardType.CollectionPass:
                    return _collectionPassRewardViewFactory.CreateCollectionPassRewardView(size);
                
                default:
                    // Nullable ToString on a present value gives that value's name. A missing
                    // destination is shown as "n/a" so the message always names both parts.
                    var destination = rewardDestination.HasValue ? rewardDestination.ToString() : "n/a";
                    // Reached by any type with no table entry and no case above. Callers can use
                    // IsSupported first to avoid it.
                    throw new InvalidOperationException($"Trying to create unknown reward type: {type} with destination: {destination}");
            }
        }

        /// <summary>
        /// Builds a view from a type and a caller-filled Options bag instead of a RewardModel. It
        /// skips the StyleUi check and the "reward_type" tagging, and its set of cases differs from
        /// the RewardModel overload. For example, TurnInBonus gets ITurnInRewardView here instead
        /// of its mapped prefab, and DynamicCollection is handled only here.
        /// </summary>
        public IContentView Create(RewardType type, Options @params)
        {
            switch (type)
            {
                case RewardType.Xp:
                case RewardType.Coins:
                case RewardType.Credits:
                case RewardType.SlotSpins:
                case RewardType.DailyCredits:
                case RewardType.BingoRound:
                case RewardType.DailyCoins:
                case RewardType.Stars:
                    // The indexer throws KeyNotFoundException for a missing key, so every label in
                    // this group must also be a key in RewardsPathsMap, which holds for each one
                    // listed.
                    var rewardPath = RewardsPathsMap[type];
                    return _uiFactory.Create<IRewardItemContentView>(rewardPath);

                case RewardType.TurnInBonus:
                    // Built from the view interface alone, without the gold_plus prefab path that
                    // RewardsPathsMap holds for this type.
                    return _uiFactory.Create<ITurnInRewardView>();

                case RewardType.Powerups:
                    // The generic Id doubles as the power-up identifier, cast without range
                    // checking.
                    return _powerUpViewsFactory.CreateIconView((PowerUpType) @params.Id);

                case RewardType.FreeRoundPerMode:
                    return CreateFreeRoundPerMode(@params.RewardModeNumber);

                case RewardType.BoostDaubAlert:
                case RewardType.BoostEliteConsumable:
                case RewardType.BoostDoubleXp:
                case RewardType.HammerMoreSuperSymbolsBoost:
                case RewardType.WomenSoccerBoost:
                    var boostBadge = _badgeViewFactory.CreateBoostBadge((BoostType) type);
                    // Switches the badge to the critical style when the expiration is at most 1800
                    // and the destination is not MapMilestone. For example, 1200 or exactly 1800
                    // at RewardDestination.Default gives Critical, 1801 keeps the default style,
                    // and MapMilestone never gets Critical.
                    if (@params.ExpirationTime <= 1800
                        && @params.Destination != RewardDestination.MapMilestone)
                    {
                        boostBadge.BackStyle = BoostBackgroundStyleType.Critical;
                    }

                    return boostBadge;

                case RewardType.Collection:
                case RewardType.FreeCollection:
                case RewardType.DynamicCollection:
                    // DynamicCollection shares this view with the other collection types. The
                    // explicit cast narrows Amount to int, and IsCustomCentering is passed through
                    // to the item view.
                    return _collectionItemViewFactory.CreateCollectionItemView(@params.Id, @params.Size, (int)@params.Amount, @params.IsCustomCentering);

                case RewardType.Frame:
                {
                    var path = $"dynamic/features/frames/{@params.Id}/frame.object";
                    return CreateRemoteRewardView(path, @params.Size);
                }
                case RewardType.Smilie:
                    return CreateSmileyView(@params.Id);

                case RewardType.Dauber:
                {
                    var path = $"dynamic/features/daubers/{@params.Id}/dauber.object";
                    var view = CreateRemoteRewardView(path, @params.Size);
                    // Uses the color supplied in the options instead of
                    // RewardsConstants.DefaultDauberColor.
                    view.Content.TransformModel.Color = @params.Color;
                    return view;
                }

                case RewardType.StatusPoints:
                case RewardType.RewardCredits:
                    return _oneRewardTierViewFactory.Create();

                case RewardType.AlbumSticker:
                    // Unlike the RewardModel overload, the sticker factory also receives the
                    // destination here.
                    return _stickerRewardViewFactory.Create(@params.AlbumStickerOptions, @params.Size, @params.Destination);

                case RewardType.ChefIngredient:
                    return _chefRewardViewFactory.CreateIngredientView(@params.ChefIngredientOptions, @params.Size, @params.Destination);

                case RewardType.RewardContainer:
                    // The destination is passed as given, with no substitution step because
                    // Options holds a non-nullable value here.
                    return _rewardContainerViewFactory.CreateRewardContainer(@params.RewardContainerOptions, @params.Destination, @params.Size);

                case RewardType.MetaChallengePoints:
                case RewardType.DiceMetaChallengePoints:
                case RewardType.DiceMetaChallengeProgressPoints:
                    // All three meta challenge types go to the general meta challenge factory
                    // here. The RewardModel overload sends the two dice types to the dice factory
                    // instead.
                    return _metaChallengeRewardViewFactory.Create(@params.Id, @params.Size);

                case RewardType.PlayerTournamentPoints:
                    return _tournamentRewardViewFactory.Create(@params.PlayerTournamentOptions.ThemeId,
                        @params.PlayerTournamentOptions.InflowType, @params.Size);

                case RewardType.GemsCardsItems:
                    return _gemsCardsRewardsViewFactory.Create(@params.SkinName, @params.Size);

                case RewardType.AlbumJoker:
                    // The generic Id serves as the album id, and the destination is also passed,
                    // which the RewardModel overload does not do.
                    return _jokerRewardViewFactory.Create(@params.Id, JokerFeatureType.Album, @params.Size, @params.Destination);

                case RewardType.ScratchCardsPoints:
                    return _scratchCardsRewardViewFactory.Create(@params.ScratchCardsOptions, @params.Size);

                case RewardType.BlastPoints:
                    return _blastRewardViewFactory.Create(@params.BlastOptions, @params.Size);

                case RewardType.BlastDaubPoints:
                    return _blastRewardViewFactory.CreateDaub(@params.BlastOptions, @params.Size);

                case RewardType.BeeExtraLives:
                    // The amount comes from the options bag, and no size is passed, matching the
                    // RewardModel overload.
                    return _beeRewardViewFactory.CreateLifeView(@params.Amount);

                case RewardType.BeeFastModeBoost:
                    return _beeRewardViewFactory.CreateFastModeBoostView(@params.Size);

                case RewardType.ThanksgivingProgressBoost:
                    return _thanksgivingRewardViewFactory.CreateProgressBoostView(@params.Size);

                case RewardType.DiceRolls:
                    return _diceViewsFactory.CreateRollRewardView(@params.DiceOptions.ThemeName, @params.Size);
                
                case RewardType.DicePoints:
                    return _diceViewsFactory.CreatePointsRewardView(@params.DiceOptions.ThemeName, @params.Size);

                case RewardType.ColoringItem:
                    return _coloringRewardViewFactory.CreateColoringItemView(@params.ColoringOptions.ThemeId, @params.Size);

                case RewardType.DoubleDiceBoost:
                    return _diceViewsFactory.CreateDoubleDiceBoostView(@params.Size);

                case RewardType.ColoringDaubPoints:
                    return _coloringRewardViewFactory.CreateDaubPointsView(@params.ColoringOptions.ThemeId, @params.Size);

                case RewardType.ChefGardenWateringMultiplierBoost:
                    return _chefRewardViewFactory.CreateGardenWateringMultiplierBoostView(@params.Size);

                case RewardType.ChefGardenAutoWateringBoost:
                    return _chefRewardViewFactory.CreateGardenAutoWateringBoostView(@params.Size);

                case RewardType.PickPackPoints:
                    return _pickPackViewsFactory.CreatePointsRewardView(@params.PickPackOptions.ThemeName, @params.Size);

                case RewardType.HiddenObjectsSymbols:
                    return _hiddenObjectsViewFactory.CreateSymbolsView(@params.HiddenObjectsOptions.ThemeId, @params.Size);

                case RewardType.HiddenObjectsHints:
                    return _hiddenObjectsViewFactory.CreateHintsView(@params.HiddenObjectsOptions.ThemeId, @params.Size);
                
                case RewardType.BalloonsBoost:
                    return _balloonsRewardViewFactory.CreateBalloonsBoostRewardView(@params.Size);
                
                case RewardType.CraftSymbols:
                    return _craftRewardViewFactory.CreateCraftRewardView(@params.CraftOptions.ThemeName, @params.Size);
                    
                case RewardType.CraftMarketCurrency:
                    return _craftRewardViewFactory.CreateCraftMarketCurrencyView(@params.CraftOptions.ThemeName, @params.Size);

                case RewardType.PvpPoints:
                    return _pvpRewardViewsFactory.CreatePointsView(@params.PvpOptions.ThemeName, @params.Size);
                
                case RewardType.PvpTickets:
                    return _pvpRewardViewsFactory.CreateTicketRewardView(@params.PvpOptions.ThemeName, @params.Size);
                
                case RewardType.PvpProgressPoints:
                    return _pvpRewardViewsFactory.CreateProgressPointsRewardView(@params.PvpOptions.ThemeName, @params.Size);
                
                case RewardType.PickCrabExtraPick:
                    return _pickCrabRewardViewFactory.CreateExtraPickRewardView(@params.PickCrabOptions.ThemeName, @params.Size);
                
                case RewardType.PickCrabProgress:
                    return _pickCrabRewardViewFactory.CreateProgressSymbolRewardView(@params.PickCrabOptions.ThemeName, @params.Size);
                
                case RewardType.PickCrabSymbols:
                    return _pickCrabRewardViewFactory.CreateSymbolsRewardView(@params.PickCrabOptions.ThemeName, @params.Size);
                
                case RewardType.CollectionPass:
                    return _collectionPassRewardViewFactory.CreateCollectionPassRewardView(@params.Size);

                default:
                    // Unlike the RewardModel overload, the message carries no destination.
                    throw new InvalidOperationException($"Trying to create unknown reward type: {type} with options");
            }
        }

        /// <summary>
        /// A StyleUi reward counts as supported whatever its Type, matching Create, which tries the
        /// StyleUi remote view first.
        /// </summary>
        public bool IsSupported(RewardModel reward) => reward.IsStyleUi() || IsSupported(reward.Type);

        public bool IsSupported(RewardType type)
        {
            // Every key in the prefab table is buildable, so a mapped type needs no entry in the
            // list below.
            if (RewardsPathsMap.ContainsKey(type))
            {
                return true;
            }
            // This list has to be kept in step with the switch in Create(RewardModel, Size). A
            // type added to the switch but not here is reported unsupported, and one added here
            // but not there throws when created.
            return type == RewardType.Xp
                   || type == RewardType.Powerups
                   || type == RewardType.Collection
                   || type == RewardType.Frame
                   || type == RewardType.Dauber
                   || type == RewardType.Smilie
                   || type == RewardType.FreeCollection
                   || type == RewardType.StatusPoints
                   || type == RewardType.RewardCredits
                   || type == RewardType.BoostDaubAlert
                   || type == RewardType.BoostEliteConsumable
                   || type == RewardType.BoostDoubleXp
                   || type == RewardType.SpeedUpBoost
                   || type == RewardType.AlbumSticker
                   || type == RewardType.FreeRoundPerMode
                   || type == RewardType.RewardContainer
                   || type == RewardType.MetaChallengePoints
                   || type == RewardType.ChefIngredient
                   || type == RewardType.HammerMoreSuperSymbolsBoost
                   || type == RewardType.PlayerTournamentPoints
                   || type == RewardType.DiceMetaChallengePoints
                   || type == RewardType.GemsCardsItems
                   || type == RewardType.AlbumJoker
                   || type == RewardType.ScratchCardsPoints
                   || type == RewardType.DiceMetaChallengeProgressPoints
                   || type == RewardType.BlastPoints
                   || type == RewardType.BlastDaubPoints
                   || type == RewardType.BeeExtraLives
                   || type == RewardType.BeeFastModeBoost
                   || type == RewardType.DicePoints
                   || type == RewardType.DiceRolls
                   || type == RewardType.ColoringDaubPoints
                   || type == RewardType.ColoringItem
                   || type == RewardType.ThanksgivingProgressBoost
                   || type == RewardType.ColoringPack
                   || type == RewardType.DoubleDiceBoost
                   || type == RewardType.WomenSoccerBoost
                   || type == RewardType.ChefGardenWateringMultiplierBoost
                   || type == RewardType.ChefGardenAutoWateringBoost
                   || type == RewardType.PickPackPoints
                   || type == RewardType.HiddenObjectsSymbols
                   || type == RewardType.HiddenObjectsHints
                   || type == RewardType.BalloonsBoost
                   || type == RewardType.CraftSymbols
                   || type == RewardType.CraftMarketCurrency
                   || type == RewardType.PvpPoints
                   || type == RewardType.PvpTickets
                   || type == RewardType.PvpProgressPoints
                   || type == RewardType.PickCrabExtraPick
                   || type == RewardType.PickCrabProgress
                   || type == RewardType.PickCrabSymbols
                   || type == RewardType.CollectionPass;
        }

        /// <summary>
        /// Takes one emoticon node out of a pooled StaticEmoticons prefab and wraps it as a reward
        /// view. If the id has no matching node, it returns an empty container view instead of
        /// null.
        /// </summary>
        private IRewardItemContentView CreateSmileyView(int id)
        {
            // The whole emoticon prefab is instantiated even though only one of its nodes is kept.
            var poolItem = _uiFactory.Create<StaticEmoticons>();

            // Converts the reward's numeric id into the node id used inside the emoticon prefab.
            var emoticonId = StaticEmoticons.GetEmoticonId(id);
            var image = poolItem.Content.FindById<ContainerNode>(emoticonId);
            if (image != null)
            {
                // Detaches the node so it can live in the reward view while the rest of the prefab
                // stays with poolItem.
                image.RemoveFromParent();

                //Resetting the origin point, since we are currently creating the smiley reward without using the group component.
                image.TransformModel.Origin = image.BoundingRect.GetMidpoint();

                // The origin reset above centres scaling and rotation on the detached node itself.
                var view = new RewardItemContentView(image);
                // The view takes ownership of poolItem, so the prefab it came from is kept alive
                // and released together with the reward view.
                view.AddOwnership(poolItem);
                
                return view;
            }

            // Disposal is posted to the game's context through ContextMarshaller instead of
            // running inline. This method can be reached from the background thread that
            // CreateAsync uses.
            ContextMarshaller.MarshalAsync(_game, () =>
            {
                poolItem.Dispose();
            });

            // The empty container lets callers place and dispose the result like any other reward
            // view.
            var containerNode = new ContainerNode(_game);

            return new RewardItemContentView(containerNode);
        }

        /// <summary>
        /// Wraps a RemoteResourceNode that loads a collection item view from the given path, as
        /// used by frames and daubers.
        /// </summary>
        private IRewardItemContentView CreateRemoteRewardView(string path, Size size)
        {
            // Uses the injected loader. The constructor's third argument is fixed for every frame
            // and dauber view created here.
            var remoteResource = new RemoteResourceNode<ICollectionItemView>(_game, _remoteResourceLoader, true);
            // A zero size leaves the node's bounding rect as it is. A non-zero size becomes the
            // rect, so the remote content is laid out in that area.
            if (!Size.IsValueZero(ref size))
            {
                remoteResource.BoundingRect = new Rectangle(size);
            }

            // The path is assigned after the bounds are set. The view is returned right away,
            // without waiting for the resource to load.
            remoteResource.Path = path;
            return new RewardItemContentView(remoteResource);
        }

        /// <summary>
        /// Shows the icon for one bingo mode by switching the per-mode prefab's "iconsStates" node
        /// to state "st" plus the mode number. A negative mode gives the plain bingo round prefab,
        /// and a missing node or state gives an empty container view.
        /// </summary>
        private IRewardItemContentView CreateFreeRoundPerMode(int modeNumber)
        {
            // For example, a mode of -1 returns the standard free round prefab instead of a
            // per-mode icon.
            if (modeNumber < 0)
            {
                return _uiFactory.Create<IRewardItemContentView>(RewardsPathsMap[RewardType.BingoRound]);
            }

            var view = _uiFactory.Create<IRewardItemContentView>(FreeRoundPerModePath);
            // Only this child is kept. The rest of the prefab stays in view, which the returned
            // reward view then owns.
            var iconsStates = view.Content.FindById<ControlNode>("iconsStates");
            if (iconsStates != null)
            {
                // For example, mode 0 looks for state "st0" and mode 3 looks for "st3". A mode
                // with no matching state goes to the fallback below.
                var stateName = $"st{modeNumber}";
                if (iconsStates.HasState(stateName))
                {
                    iconsStates.ToState(stateName);
                    // The state is applied before the node is detached, so the chosen icon is
                    // already showing when it moves into the new reward view.
                    iconsStates.RemoveFromParent();

                    var reward = new RewardItemContentView(iconsStates);
                    // Keeps the source prefab alive for as long as the detached icon node, and
                    // releases both together.
                    reward.AddOwnership(view);

                    return reward;
                } 
            }

            // The unused prefab is disposed on the game's context, as in CreateSmileyView, because
            // this method can run on CreateAsync's background thread.
            ContextMarshaller.MarshalAsync(_game, () =>
            {
                view.Dispose();
            });

            // Callers receive an empty but valid view, never null, when the mode has no icon
            // state.
            return new RewardItemContentView(new ContainerNode(_game));
        }
    }
}
