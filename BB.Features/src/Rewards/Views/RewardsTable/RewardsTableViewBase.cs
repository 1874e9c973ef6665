/*
 * Builds a table of reward views inside a layout group node chosen by the subclass. Callers add
 * rewards either one kind at a time through the public Add methods or as RewardModel sequences,
 * which AddReward dispatches by type to a typed Add method. Each of these asks the UI factory for
 * a fresh reward view, configures it for that reward and hands it to AddView, which wraps it in a
 * sized bounds element and appends it to the group. RewardSize and TextModesSettings are read at
 * add time, so they must be set before rewards are added to have any effect on them.
 */
namespace BB.Features.Rewards.Views.RewardsTable
{
    using System.Collections.Generic;
    using BB.Assets;
    using Boosts.Models;
    using Joker;
    using Models.Rewards;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;
    using PowerUps.Models;
    using Utils;
    using BB.Utils;
    using TextModes = BB.Utils.TextModes;
    using XLog;

    /// <summary>
    /// TLayoutGroupNode decides how the children are arranged; this class only creates, sizes and
    /// appends them, and exposes the group as Content.
    /// </summary>
    public class RewardsTableViewBase<TLayoutGroupNode> : ContentViewBase where TLayoutGroupNode : AbstractLayoutGroupNode
    {
        /// <summary>
        /// Used only to warn about reward types that AddReward has no case for.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("RewardsTableViewBase");

        /// <summary>
        /// Per-type text mode lookup used by GetTextMode; a type with no entry falls back to
        /// TextModes.Default, and several reward kinds never consult it.
        /// </summary>
        public Dictionary<RewardType, TextModes> TextModesSettings { get; set; }

        /// <summary>
        /// Target size that CalcLayoutElementSize scales each reward toward; it is read when a
        /// reward is added, so changing it later leaves existing rewards at their old size.
        /// </summary>
        public Size RewardSize { get; set; }

        /// <summary>
        /// Write-only; each assignment replaces the group's bounding rectangle with one built from
        /// the given size.
        /// </summary>
        public Size ContainerSize
        {
            set
            {
                LayoutGroupNode.BoundingRect = new Rectangle(value);
            }
        }

        /// <summary>
        /// The layout group itself is the visible content, and its Game is the one new wrapper
        /// nodes are created with.
        /// </summary>
        public override ContainerNode Content => LayoutGroupNode;

        private readonly IUiFactory _uiFactory;

        /// <summary>
        /// Set once in the constructor; subclasses configure spacing and alignment through it.
        /// </summary>
        protected readonly TLayoutGroupNode LayoutGroupNode;

        public RewardsTableViewBase(Game game, IUiFactory uiFactory, TLayoutGroupNode layoutGroupNode)
        {
            _uiFactory = uiFactory;
            LayoutGroupNode = layoutGroupNode;
            // Starts empty so GetTextMode works before any settings are assigned.
            TextModesSettings = new Dictionary<RewardType, TextModes>();
        }

        /// <summary>
        /// Adds each reward in the order the sequence yields it, all with the same destination;
        /// only some reward kinds make use of the destination.
        /// </summary>
        public void AddRewards(IEnumerable<RewardModel> rewards, RewardDestination rewardDestination = RewardDestination.Default)
        {
            rewards.ForEach(reward => AddReward(reward, rewardDestination));
        }

        public void AddDailyCredits(long dailyCredits)
        {
            TextModes textMode = GetTextMode(RewardType.DailyCredits);
            var contentView = CreateDefaultRewardView().AsDailyCredits(dailyCredits, textMode);
            AddView(contentView);
        }

        public void AddTurnInBonus(long amount)
        {
            // The turn-in bonus reads the DailyCredits entry of TextModesSettings; it has no key
            // of its own.
            TextModes textMode = GetTextMode(RewardType.DailyCredits);
            var contentView = CreateDefaultRewardView().AsTurnInBonus(amount, textMode);
            AddView(contentView);
        }

        public void AddCredits(long credits)
        {
            TextModes textMode = GetTextMode(RewardType.Credits);
            var contentView = CreateDefaultRewardView().AsCredits(credits, textMode);
            AddView(contentView);
        }
        public void AddDailyCoins(long dailyCoins)
        {
            TextModes textMode = GetTextMode(RewardType.DailyCoins);
            var contentView = CreateDefaultRewardView().AsDailyCoins(dailyCoins, textMode);
            AddView(contentView);
        }

        public void AddCoins(long coins)
        {
            TextModes textMode = GetTextMode(RewardType.Coins);
            var contentView = CreateDefaultRewardView().AsCoins(coins, textMode);
            AddView(contentView);
        }

        /// <summary>
        /// Dauber, frame, collection and boost views take no text mode, so TextModesSettings has no
        /// effect on them.
        /// </summary>
        public void AddDauber(int id, Color color)
        {
            var contentView = CreateDefaultRewardView().AsDauber(id, color);
            AddView(contentView);
        }

        public void AddAvatarFrame(int id)
        {
            var contentView = CreateDefaultRewardView().AsFrame(id);
            AddView(contentView);
        }

        public void AddPowerUp(PowerUpType type, long amount)
        {
            TextModes textMode = GetTextMode(RewardType.Powerups);
            var contentView = CreateDefaultRewardView().AsPowerUp(type, amount, textMode);
            AddView(contentView);
        }
        public void AddCollection(int id)
        {
            var contentView = CreateDefaultRewardView().AsCollection(id);
            AddView(contentView);
        }

        public void AddXp(long amount)
        {
            TextModes textMode = GetTextMode(RewardType.Xp);
            var contentView = CreateDefaultRewardView().AsXp(amount, textMode);
            AddView(contentView);
        }

        /// <summary>
        /// The second argument is passed to the view as the boost's expiration time; AddReward
        /// supplies r.Amount for it.
        /// </summary>
        public void AddBoosts(BoostType type, long experationTimeS)
        {
            var contentView = CreateDefaultRewardView().AsBoost(type, experationTimeS);
            AddView(contentView);
        }

        public void AddRounds(long amount)
        {
            TextModes textMode = GetTextMode(RewardType.BingoRound);
            var contentView = CreateDefaultRewardView().AsRound(amount, textMode);
            AddView(contentView);
        }

        public void AddAlbumSticker(RewardModel rewardModel, RewardDestination destination)
        {
            var contentView = CreateDefaultRewardView().AsAlbumSticker(rewardModel, destination);
            AddView(contentView);
        }

        public void AddChefIngredient(RewardModel rewardModel, RewardDestination destination)
        {
			var contentView = CreateDefaultRewardView().AsChefIngredient(rewardModel, destination);
            AddView(contentView);
        }

        public void AddRewardContainer(RewardOptionsModel options, RewardDestination rewardDestination)
        {
            var contentView = CreateDefaultRewardView().AsRewardContainer(options, rewardDestination);
            AddView(contentView);
        }

        public void AddStars(long stars)
        {
            TextModes textMode = GetTextMode(RewardType.Stars);
            var contentView = CreateDefaultRewardView().AsStars(stars, textMode);
            AddView(contentView);
        }

        /// <summary>
        /// Gems/cards items and free rounds also take no text mode.
        /// </summary>
        public void AddGemsCardsItems(long amount)
        {
            AddView(CreateDefaultRewardView().AsGemsCardsItems(amount));
        }

        public void AddFreeRound(long amount, int rewardModeNumber)
        {
            var view = CreateDefaultRewardView().AsFreeRoundPerMode(amount, rewardModeNumber);
            AddView(view);
        }

        /// <summary>
        /// The private Add methods from here on are reached only through AddReward, which unpacks
        /// their arguments from the RewardModel.
        /// </summary>
        private void AddMetaChallenge(int metaChallengeId, int points)
        {
            var contentView = CreateDefaultRewardView().AsMetaChallenge(metaChallengeId, points);
            AddView(contentView);
        }

        private void AddPlayerTournament(int themeId, PlayerTournament.Common.TournamentInflowType inflowType, int points)
        {
            var contentView = CreateDefaultRewardView().AsPlayerTournament(themeId, inflowType, points);
            AddView(contentView);
        }

        private void AddJoker(int featureId, JokerFeatureType featureType, RewardDestination destination)
        {
            var contentView = CreateDefaultRewardView().AsJoker(featureId, featureType, destination);
            AddView(contentView);
        }

        private void AddScratchCards(RewardModel rewardModel)
        {
            var contentView = CreateDefaultRewardView().AsScratchCards(rewardModel);
            AddView(contentView);
        }

        private void AddBlast(RewardModel rewardModel)
        {
            var contentView = CreateDefaultRewardView().AsBlast(rewardModel);
            AddView(contentView);
        }

        private void AddDice(RewardModel rewardModel)
        {
            var contentView = CreateDefaultRewardView().AsDice(rewardModel);
            AddView(contentView);
        }

        private void AddColoring(RewardModel rewardModel)
        {
            var contentView = CreateDefaultRewardView().AsColoring(rewardModel);
            AddView(contentView);
        }

        private void AddPickPack(RewardModel rewardModel)
        {
            var contentView = CreateDefaultRewardView().AsPickPack(rewardModel);
            AddView(contentView);
        }

        private void AddHiddenObjects(RewardModel rewardModel, RewardType rewardType)
        {
            var contentView = CreateDefaultRewardView().AsHiddenObjects(rewardModel, rewardType);
            AddView(contentView);
        }

        private void AddCraft(RewardModel rewardModel, RewardType rewardType)
        {
            var contentView = CreateDefaultRewardView().AsCraft(rewardModel, rewardType);
            AddView(contentView);
        }

        private void AddPvp(RewardModel rewardModel)
        {
            var contentView = CreateDefaultRewardView().AsPvp(rewardModel);
            AddView(contentView);
        }

        private void AddPickCrab(RewardModel rewardModel)
        {
            var contentView = CreateDefaultRewardView().AsPickCrab(rewardModel);
            AddView(contentView);
        }

        private void AddCollectionPass(RewardModel rewardModel)
        {
            var contentView = CreateDefaultRewardView().AsCollectionPass(rewardModel);
            AddView(contentView);
        }

        /// <summary>
        /// Every Add method ends here: the wrapper gets its size from RewardSize, AddOwnership ties
        /// the view to the wrapper, and the wrapper is appended to the layout group, which then
        /// places it.
        /// </summary>
        private void AddView(IRewardView view)
        {
            // The wrapper's size comes from the content's current bounding size, so the view must
            // already be configured by its As method before this call.
            var node = WrapWithBoundsLayoutElementNode(view.Content);
            node.AddOwnership(view);
            LayoutGroupNode.AddLayoutElementAsChild(node);
        }

        /// <summary>
        /// Each call asks the factory for a new IRewardView, so views are never reused between
        /// rewards.
        /// </summary>
        private IRewardView CreateDefaultRewardView()
        {
            return _uiFactory.Create<IRewardView>(true);
        }

        /// <summary>
        /// The preferred size is set explicitly and PrefferedFromReal is turned off, so the layout
        /// uses the computed size rather than the node's own; the Fill stretch mode makes the
        /// content fill that element.
        /// </summary>
        private BoundsLayoutElementNode WrapWithBoundsLayoutElementNode(AbstractNode node)
        {
            var result = new BoundsLayoutElementNode(Content.Game);
            result.LayoutElement.PrefferedSize = CalcLayoutElementSize(node.BoundingRect.Size());
            result.LayoutElement.PrefferedFromReal = false;
            result.LayoutElement.StretchMode = Monosyne.Renderers.StretchMode.Fill;
            result.SetContentAsChild(node);
            return result;
        }

        /// <summary>
        /// Scales the view's natural size by the factor Stretch.CalculateScale returns for
        /// RewardSize against that size, using FillAndIgnoreAspect in the horizontal direction, so
        /// the two axes may scale independently. Example: a scale of (0.5, 0.4) on a 210 by 100
        /// view gives 105 by 40.
        /// </summary>
        private Size CalcLayoutElementSize(Size viewSize)
        {
            var StretchModeForAddingContent = Monosyne.Renderers.StretchMode.FillAndIgnoreAspect;
            var StretchDirectionForAddingContent = Monosyne.Renderers.StretchDirection.Horizontal;
            var sizeContent = new SizeF(RewardSize);
            var sizeContainer = new SizeF(viewSize);
            var scale = Monosyne.Renderers.Stretch.CalculateScale(StretchModeForAddingContent, StretchDirectionForAddingContent, ref sizeContent, ref sizeContainer);
            // Casting to int truncates toward zero, so 0.5 times a width of 125 gives 62, not 63.
            int newWidth = (int)(scale.X * viewSize.Width);
            int newHeight = (int)(scale.Y * viewSize.Height);
            return new Size(newWidth, newHeight);
        }

        /// <summary>
        /// Maps a RewardModel to the matching Add call by its Type, pulling the Amount, ItemId or
        /// Options fields that each kind needs.
        /// </summary>
        private void AddReward(RewardModel r, RewardDestination rewardDestination)
        {
            switch (r.Type)
            {
                // The boost types are cast straight to BoostType, which converts by underlying
                // number, so each of these RewardType members must share its numeric value with
                // the intended BoostType member; Amount is passed on as the expiration time.
                case RewardType.BoostDaubAlert:
                case RewardType.BoostDoubleXp:
                case RewardType.BeeFastModeBoost:
                case RewardType.ThanksgivingProgressBoost:
                case RewardType.DoubleDiceBoost:
                case RewardType.WomenSoccerBoost:
                case RewardType.ChefGardenWateringMultiplierBoost:
                case RewardType.ChefGardenAutoWateringBoost:
                case RewardType.BalloonsBoost:
                    AddBoosts((BoostType)r.Type, r.Amount);
                    break;
                case RewardType.BingoRound:
                    AddRounds(r.Amount);
                    break;
                case RewardType.Credits:
                    AddCredits(r.Amount);
                    break;
                case RewardType.DailyCredits:
                    AddDailyCredits(r.Amount);
                    break;
                case RewardType.DailyCoins:
                    AddDailyCoins(r.Amount);
                    break;
                case RewardType.Coins:
                    AddCoins(r.Amount);
                    break;
                case RewardType.Powerups:
                    // ItemId holds the power-up kind here and is converted to PowerUpType by its
                    // number.
                    AddPowerUp((PowerUpType)r.ItemId, r.Amount);
                    break;
                case RewardType.Collection:
                case RewardType.FreeCollection:
                    AddCollection(r.ItemId);
                    break;
                case RewardType.Xp:
                    AddXp(r.Amount);
                    break;
                case RewardType.Dauber:
                    // Rewards coming from models always use the default dauber color; only a
                    // direct AddDauber call can pass a different one.
                    AddDauber(r.ItemId, RewardsConstants.DefaultDauberColor);
                    break;
                case RewardType.Frame:
                    AddAvatarFrame(r.ItemId);
                    break;
                case RewardType.TurnInBonus:
                    AddTurnInBonus(r.Amount);
                    break;
                case RewardType.AlbumSticker:
                    AddAlbumSticker(r, rewardDestination);
                    break;
                case RewardType.ChefIngredient:
                    AddChefIngredient(r, rewardDestination);
                    break;
                case RewardType.RewardContainer:
                    // This case and the later ones that read r.Options need it to be non-null,
                    // otherwise the member access throws a NullReferenceException.
                    AddRewardContainer(r.Options, rewardDestination);
                    break;
                case RewardType.Stars:
                    AddStars(r.Amount);
                    break;
                case RewardType.GemsCardsItems:
                    AddGemsCardsItems(r.Amount);
                    break;
                case RewardType.FreeRoundPerMode:
                    AddFreeRound(r.Amount, r.Options.RewardModeNumber);
                    break;
                case RewardType.MetaChallengePoints:
                case RewardType.DiceMetaChallengePoints:
                    AddMetaChallenge(r.Options.MetaChallenge.Id, r.Options.MetaChallenge.Points);
                    break;
                case RewardType.PlayerTournamentPoints:
                    AddPlayerTournament(r.Options.PlayerTournament.ThemeId, r.Options.PlayerTournament.InflowType,
                        r.Options.PlayerTournament.Points);
                    break;
                case RewardType.AlbumJoker:
                    AddJoker(r.Options.AlbumId, JokerFeatureType.Album, rewardDestination);
                    break;
                case RewardType.ScratchCardsPoints:
                    AddScratchCards(r);
                    break;
                case RewardType.BlastPoints:
                    AddBlast(r);
                    break;
                case RewardType.DiceRolls:
                    AddDice(r);
                    break;
                case RewardType.ColoringItem:
                    AddColoring(r);
                    break;
                case RewardType.PickPackPoints:
                    AddPickPack(r);
                    break;
                // Both hidden-object kinds share one method, with r.Type forwarded as an argument;
                // the craft kinds below are handled the same way.
                case RewardType.HiddenObjectsSymbols:
                case RewardType.HiddenObjectsHints:
                    AddHiddenObjects(r, r.Type);
                    break;
                case RewardType.CraftSymbols:
                case RewardType.CraftMarketCurrency:
                    AddCraft(r, r.Type);
                    break;
                case RewardType.PvpTickets:
                    AddPvp(r);
                    break;
                case RewardType.PickCrabSymbols:
                    AddPickCrab(r);
                    break;
                case RewardType.CollectionPass:
                    AddCollectionPass(r);
                    break;
                // An unknown type is logged as a warning and skipped, so the other rewards in the
                // same sequence are still shown.
                default:
                    string errorMessage = $"Can't add reward with type {r.Type}";
                    Log.Warn(errorMessage);
                    break;
            }
        }

        /// <summary>
        /// Returns the configured mode for the type, or TextModes.Default when there is no entry.
        /// Example: with only Coins mapped, a lookup for Credits returns Default.
        /// </summary>
        private TextModes GetTextMode(RewardType type)
        {
            if (TextModesSettings.ContainsKey(type))
                return TextModesSettings[type];

            return TextModes.Default;
        }
    }
}
