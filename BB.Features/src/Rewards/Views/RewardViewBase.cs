/*
 * Builds a single reward display from reward data. Each As... method packs its arguments into an
 * Options object, asks IRewardDescriptionTextCreator for the caption and IRewardViewFactory for
 * the element view, then passes both to Configure. It returns this, so calls can chain. Configure
 * fixes the order that subclasses see: first the layout state, chosen from the caption's length
 * and a RewardViewType, then the text, then the element view. The subclass supplies ElementSize,
 * which is passed to the factory for reward types whose views need a size.
 */
using BB.Assets;
using BB.Features.Albums.Common;
using BB.Features.Boosts.Models;
using BB.Features.Joker;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab;
using BB.Features.PickPack;
using BB.Features.PlayerTournament.Common;
using BB.Features.PowerUps.Models;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using System;

namespace BB.Features.Rewards.Views
{
    /// <summary>
    /// Subclasses supply ElementSize and the three Set... hooks; everything else here is shared.
    /// </summary>
    public abstract class RewardViewBase : UiControl, IRewardView
    {
        /// <summary>
        /// Produces the element view from a RewardType and optional Options; every As... method
        /// goes through it.
        /// </summary>
        private readonly IRewardViewFactory _rewardViewFactory;
        /// <summary>
        /// Produces the caption string; AsRound and AsFreeRoundPerMode build their text without it,
        /// and the sticker, ingredient, container and joker rewards show no caption.
        /// </summary>
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        /// <summary>
        /// Size of the slot the element is shown in; it is read while building options, so the
        /// subclass's nodes must already be resolved.
        /// </summary>
        public abstract Size ElementSize { get; }

        protected RewardViewBase(ContainerNode rootNode,
                                 IHierarchicContentManager contentManager,
                                 IRewardViewFactory rewardViewFactory,
                                 IRewardDescriptionTextCreator rewardDescriptionTextCreator)
            : base(rootNode, contentManager)
        {
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        /// <summary>
        /// The daily variants differ from AsCoins and AsCredits only in the RewardType and in
        /// asking for the Medium layout; the factory receives the type alone.
        /// </summary>
        public virtual IRewardView AsDailyCoins(long amount, TextModes textMode)
        {
            var options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.DailyCoins, options, textMode);

            var view = _rewardViewFactory.Create(RewardType.DailyCoins);
            Configure(view, description, RewardViewType.Medium);

            return this;
        }

        /// <summary>
        /// Uses the default Short layout; the text mode reaches only the description creator, which
        /// decides the caption's format.
        /// </summary>
        public virtual IRewardView AsCoins(long amount, TextModes textMode)
        {
            Options options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.Coins, options, textMode);

            var view = _rewardViewFactory.Create(RewardType.Coins);
            Configure(view, description);

            return this;
        }

        public virtual IRewardView AsDailyCredits(long amount, TextModes textMode)
        {
            Options options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.DailyCredits, options, textMode);

            var view = _rewardViewFactory.Create(RewardType.DailyCredits);
            Configure(view, description, RewardViewType.Medium);

            return this;
        }

        public virtual IRewardView AsCredits(long amount, TextModes textMode)
        {
            Options options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.Credits, options, textMode);

            var view = _rewardViewFactory.Create(RewardType.Credits);
            Configure(view, description);

            return this;
        }

        public virtual IRewardView AsTurnInBonus(long amount, TextModes textMode)
        {
            Options options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.TurnInBonus, options, textMode);

            var view = _rewardViewFactory.Create(RewardType.TurnInBonus);
            Configure(view, description);

            return this;
        }

        public virtual IRewardView AsXp(long amount, TextModes textMode)
        {
            Options options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.Xp, options, textMode);

            var view = _rewardViewFactory.Create(RewardType.Xp);
            Configure(view, description);

            return this;
        }

        /// <summary>
        /// The caption is built from the id alone, while the factory gets a second Options that
        /// also carries ElementSize, so the frame view is created at the slot's size.
        /// </summary>
        public virtual IRewardView AsFrame(int id)
        {
            var options = new Options
            {
                Id = id
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.Frame, options);

            var optionsWithSize = new Options
            {
                Id = id,
                Size = ElementSize
            };

            var view = _rewardViewFactory.Create(RewardType.Frame, optionsWithSize);
            Configure(view, description);

            return this;
        }

        /// <summary>
        /// The colour goes to both the caption and the view; as in AsFrame, only the factory
        /// receives Size.
        /// </summary>
        public virtual IRewardView AsDauber(int id, Color color)
        {
            var options = new Options
            {
                Id = id,
                Color = color,
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.Dauber, options);

            var optionsWithSize = new Options
            {
                Id = id,
                Color = color,
                Size = ElementSize
            };

            var view = _rewardViewFactory.Create(RewardType.Dauber, optionsWithSize);
            Configure(view, description);

            return this;
        }

        public virtual IRewardView AsCollection(int id)
        {
            var options = new Options
            {
                Id = id
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.Collection, options);

            var optionsWithSize = new Options
            {
                Id = id,
                Size = ElementSize
            };

            var view = _rewardViewFactory.Create(RewardType.Collection, optionsWithSize);
            Configure(view, description);

            return this;
        }

        /// <summary>
        /// The power-up type reaches the factory as Id through an int cast, while the caption sees
        /// only the amount.
        /// </summary>
        public IRewardView AsPowerUp(PowerUpType type, long amount, TextModes textMode)
        {
            var options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.Powerups, options);

            var optionsWithSize = new Options
            {
                Id = (int)type
            };

            var view = _rewardViewFactory.Create(RewardType.Powerups, optionsWithSize);

            Configure(view, description);

            return this;
        }

        /// <summary>
        /// Casts BoostType straight to RewardType for both calls, so each boost value must equal
        /// the numeric value of its RewardType counterpart; the same Options, holding only the
        /// expiration time, go to both.
        /// </summary>
        public virtual IRewardView AsBoost(BoostType type, long expirationTime)
        {
            var options = new Options
            {
                ExpirationTime = expirationTime
            };

            string description = _rewardDescriptionTextCreator.Create((RewardType)type, options);
            var view = _rewardViewFactory.Create((RewardType)type, options);

            Configure(view, description);

            return this;
        }

        /// <summary>
        /// The caption is the number formatted by NumberConverter with the given text mode, not
        /// text from the description creator.
        /// </summary>
        public virtual IRewardView AsRound(long amount, TextModes textMode)
        {
            var description = NumberConverter.ToString(amount, textMode);

            var view = _rewardViewFactory.Create(RewardType.BingoRound);
            Configure(view, description);

            return this;
        }

        /// <summary>
        /// The caption is built here as "x" plus the amount, e.g. 3 gives "x3", so it is never
        /// empty, and with the Long layout RewardView always picks long_ph_txt.
        /// </summary>
        public IRewardView AsFreeRoundPerMode(long amount, int rewardModeNumber)
        {
            var options = new Options
            {
                RewardModeNumber = rewardModeNumber
            };

            var view = _rewardViewFactory.Create(RewardType.FreeRoundPerMode, options);
            Configure(view, $"x{amount}", RewardViewType.Long);

            return this;
        }

        /// <summary>
        /// No caption: Configure's default empty text has length 0, so the no-text state of the
        /// Short layout is chosen. The sticker details are derived from the model by
        /// AlbumStickerOptions.CreateFromReward.
        /// </summary>
        public IRewardView AsAlbumSticker(RewardModel rewardModel, RewardDestination destination)
        {
            var options = new Options
            {
                Id = rewardModel.ItemId,
                Size = ElementSize,
                Destination = destination,
                AlbumStickerOptions = AlbumStickerOptions.CreateFromReward(rewardModel)
            };

            var view = _rewardViewFactory.Create(RewardType.AlbumSticker, options);
            Configure(view);

            return this;
        }

        /// <summary>
        /// Same shape as AsAlbumSticker, with ingredient options; also shown without a caption.
        /// </summary>
        public IRewardView AsChefIngredient(RewardModel rewardModel, RewardDestination rewardDestination)
        {
            var options = new Options
            {
                Id = rewardModel.ItemId,
                Size = ElementSize,
                Destination = rewardDestination,
                ChefIngredientOptions = ChefIngredientOptions.CreateFromReward(rewardModel)
            };

            var view = _rewardViewFactory.Create(RewardType.ChefIngredient, options);
            Configure(view);

            return this;
        }

        /// <summary>
        /// Copies the container fields from the options model one by one and lets
        /// RewardContainerOptions.GetRewardContainerType derive the container type from the same
        /// model; no caption is shown.
        /// </summary>
        public IRewardView AsRewardContainer(RewardOptionsModel options, RewardDestination rewardDestination)
        {
            var op = new Options()
            {
                Size = ElementSize,
                Destination = rewardDestination,
                RewardContainerOptions = new RewardContainerOptions()
                {
                    AlbumId = options.AlbumId,
                    ChefId = options.ChefId,
                    AlbumSetId = options.AlbumSetId,
                    Title = options.Title,
                    Description = options.Description,
                    Rarity = options.Rarity,
                    Asset = options.Asset,
                    Type = RewardContainerOptions.GetRewardContainerType(options)
                }
            };

            var view = _rewardViewFactory.Create(RewardType.RewardContainer, op);
            Configure(view);

            return this;
        }

        /// <summary>
        /// Here the view is created before the caption, and both receive the same Options,
        /// including Size and the points as Amount.
        /// </summary>
        public IRewardView AsMetaChallenge(int metaChallengeId, int points)
        {
            var options = new Options
            {
                Id = metaChallengeId,
                Size = ElementSize,
                Amount = points
            };

            var view = _rewardViewFactory.Create(RewardType.MetaChallengePoints, options);

            var description = _rewardDescriptionTextCreator.Create(RewardType.MetaChallengePoints, options);

            Configure(view, description);

            return this;
        }

        public IRewardView AsPlayerTournament(int themeId, TournamentInflowType inflowType, int points)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = points,
                PlayerTournamentOptions = new PlayerTournamentOptions()
                {
                    ThemeId = themeId,
                    InflowType = inflowType
                }
            };

            var view = _rewardViewFactory.Create(RewardType.PlayerTournamentPoints, options);

            var description = _rewardDescriptionTextCreator.Create(RewardType.PlayerTournamentPoints, options);

            Configure(view, description);

            return this;
        }

        /// <summary>
        /// Only JokerFeatureType.Album maps to a reward type; any other value throws
        /// ArgumentOutOfRangeException before any options or views are built, leaving this view as
        /// it was.
        /// </summary>
        public IRewardView AsJoker(int featureId, JokerFeatureType featureType, RewardDestination destination )
        {
            RewardType rewardType;
            switch (featureType)
            {
                case JokerFeatureType.Album:
                    rewardType = RewardType.AlbumJoker;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(featureType), featureType, null);
            }
            
            var options = new Options
            {
                Id = featureId,
                Size = ElementSize,
                Destination = destination
            };

            var view = _rewardViewFactory.Create(rewardType, options);
            Configure(view);

            return this;
        }

        public IRewardView AsStars(long amount, TextModes textMode)
        {
            var options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.Stars, options, textMode);

            var view = _rewardViewFactory.Create(RewardType.Stars);
            Configure(view, description);

            return this;
        }

        /// <summary>
        /// No text mode is involved here, and the factory receives only the type.
        /// </summary>
        public IRewardView AsGemsCardsItems(long amount)
        {
            var options = new Options
            {
                Amount = amount
            };

            var description = _rewardDescriptionTextCreator.Create(RewardType.GemsCardsItems, options);

            var view = _rewardViewFactory.Create(RewardType.GemsCardsItems);
            Configure(view, description);

            return this;
        }
        
        /// <summary>
        /// Reads rewardModel.Options.ScratchCards.Id, so the model must carry scratch card options,
        /// or a NullReferenceException is thrown before anything is configured.
        /// </summary>
        public IRewardView AsScratchCards(RewardModel rewardModel)
        {
            var options = new Options
            {
                Id = rewardModel.Options.ScratchCards.Id,
                Size = ElementSize,
                Amount = rewardModel.Amount,
                ScratchCardsOptions = ScratchCardsOptions.CreateFromReward(rewardModel)
            };

            var view = _rewardViewFactory.Create(RewardType.ScratchCardsPoints, options);

            var description = _rewardDescriptionTextCreator.Create(RewardType.ScratchCardsPoints, options);

            Configure(view, description);

            return this;
        }
        
        /// <summary>
        /// AsBlast, AsDice, AsColoring and AsPickPack share one pattern: Size, Amount and feature
        /// options from CreateFromReward, with the factory called before the caption is created.
        /// </summary>
        public IRewardView AsBlast(RewardModel rewardModel)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount,
                BlastOptions = BlastOptions.CreateFromReward(rewardModel),
            };

            var view = _rewardViewFactory.Create(RewardType.BlastPoints, options);

            var description = _rewardDescriptionTextCreator.Create(RewardType.BlastPoints, options);

            Configure(view, description);

            return this;
        }
        
        public IRewardView AsDice(RewardModel rewardModel)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount,
                DiceOptions = DiceOptions.CreateFromReward(rewardModel),
            };

            var view = _rewardViewFactory.Create(RewardType.DiceRolls, options);

            var description = _rewardDescriptionTextCreator.Create(RewardType.DiceRolls, options);

            Configure(view, description);

            return this;
        }

        public IRewardView AsColoring(RewardModel rewardModel)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount,
                ColoringOptions = ColoringOptions.CreateFromReward(rewardModel),
            };

            var view = _rewardViewFactory.Create(RewardType.ColoringItem, options);

            var description = _rewardDescriptionTextCreator.Create(RewardType.ColoringItem, options);

            Configure(view, description);

            return this;
        }

        public IRewardView AsPickPack(RewardModel rewardModel)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount,
                PickPackOptions = PickPackOptions.CreateFromReward(rewardModel),
            };

            var view = _rewardViewFactory.Create(RewardType.PickPackPoints, options);

            var description = _rewardDescriptionTextCreator.Create(RewardType.PickPackPoints, options);

            Configure(view, description);

            return this;
        }
        
        /// <summary>
        /// The caller picks the RewardType, so one method can serve several reward types; the same
        /// Options go to both the view and the caption.
        /// </summary>
        public IRewardView AsHiddenObjects(RewardModel rewardModel, RewardType rewardType)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount,
                HiddenObjectsOptions = HiddenObjectsOptions.CreateFromReward(rewardModel),
            };

            var view = _rewardViewFactory.Create(rewardType, options);
            var description = _rewardDescriptionTextCreator.Create(rewardType, options);

            Configure(view, description);

            return this;
        }

        /// <summary>
        /// Works like AsHiddenObjects, with craft options and a type chosen by the caller.
        /// </summary>
        public IRewardView AsCraft(RewardModel rewardModel, RewardType rewardType)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount,
                CraftOptions = CraftOptions.CreateFromReward(rewardModel),
            };

            var view = _rewardViewFactory.Create(rewardType, options);
            var description = _rewardDescriptionTextCreator.Create(rewardType, options);
            
            Configure(view, description);

            return this;
        }
        
        /// <summary>
        /// The reward type comes from the model itself rather than from a fixed value.
        /// </summary>
        public IRewardView AsPvp(RewardModel rewardModel)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount,
                PvpOptions = PvpOptions.CreateFromReward(rewardModel),
            };

            var view = _rewardViewFactory.Create(rewardModel.Type, options);
            var description = _rewardDescriptionTextCreator.Create(rewardModel.Type, options);

            Configure(view, description);

            return this;
        }

        public IRewardView AsPickCrab(RewardModel rewardModel)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount,
                PickCrabOptions = PickCrabOptions.CreateFromReward(rewardModel),
            };

            var view = _rewardViewFactory.Create(rewardModel.Type, options);
            var description = _rewardDescriptionTextCreator.Create(rewardModel.Type, options);

            Configure(view, description);

            return this;
        }

        /// <summary>
        /// The Options carry only Size and Amount; the model's type drives both the factory and the
        /// caption.
        /// </summary>
        public IRewardView AsCollectionPass(RewardModel rewardModel)
        {
            var options = new Options()
            {
                Size = ElementSize,
                Amount = rewardModel.Amount
            };

            var view = _rewardViewFactory.Create(rewardModel.Type, options);
            var description = _rewardDescriptionTextCreator.Create(rewardModel.Type, options);

            Configure(view, description);

            return this;
        }
        
        /// <summary>
        /// Subclass hook; elementsCount receives the caption's length, not an item count.
        /// </summary>
        protected abstract void SetViewState(int elementsCount, RewardViewType type);

        protected abstract void SetText(string text);

        protected abstract void SetElementView(IContentView view);

        /// <summary>
        /// text must not be null, because its Length is read first. The default empty string
        /// selects the no-text state; e.g. AsJoker ends up in the Short layout with length 0.
        /// </summary>
        public void Configure(IContentView view, string text = "", RewardViewType type = RewardViewType.Short)
        {
            SetViewState(text.Length, type);

            SetText(text);

            SetElementView(view);
        }
    }
}
