/*
 * Gathers thirty-eight dispatchers, one per user resource or game feature, into one object, so a
 * consumer takes a single dependency and reaches any of them through a named property. The
 * constructor receives every dispatcher and stores each in a get-only property. The class adds no
 * logic, forwards no calls and holds no other state. Whoever constructs it decides which
 * implementation sits behind each property. For example, TotalBingosEventDispatcher,
 * SubscriptionsUpdateProcessor and TournamentEventDispatcher implement three of these interfaces.
 */
using BB.Features.Blast.Common;
using BB.Features.Boosts;
using BB.Features.Bee.ExtraLives;
using BB.Features.City;
using BB.Features.CityFreeRounds;
using BB.Features.Coloring.Common;
using BB.Features.CollectionPass.Common;
using BB.Features.Craft.Common;
using BB.Features.Dice.Common;
using BB.Features.GemsCards;
using BB.Features.HiddenObjects.Common;
using BB.Features.MapMilestones;
using BB.Features.MetaChallenge.Common;
using BB.Features.OneReward;
using BB.Features.PickCrab.Common;
using BB.Features.PickPack;
using BB.Features.Pvp;
using BB.Features.ScratchCards.Common;
using BB.Features.SecondChance;
using BB.Features.Stars;
using BB.Features.User.Inventory.Achievements;
using BB.Features.User.Inventory.CitiesCompleted;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.User.Inventory.Collections;
using BB.Features.User.Inventory.Coins;
using BB.Features.User.Inventory.Credits;
using BB.Features.User.Inventory.Daubers;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Inventory.Frames;
using BB.Features.User.Inventory.PowerUps;
using BB.Features.User.Inventory.Subscriptions;
using BB.Features.User.Inventory.Tournaments;
using BB.Features.User.Inventory.TotalBingos;

namespace BB.Features.User.Inventory
{
    public class UserInfoEventDispatcher : IUserInfoEventDispatcher
    {
        /// <summary>
        /// Adding a dispatcher takes three matching edits: a parameter here, an assignment in this
        /// body and a get-only property below. Get-only auto properties can only be assigned in a
        /// constructor, so this body is the only place the set is filled.
        /// </summary>
        public UserInfoEventDispatcher(ICoinsEventDispatcher coins,
            IDailyCoinsEventDispatcher dailyCoins,
            ICreditsEventDispatcher credits,
            IDailyCreditsEventDispatcher dailyCredits,
            IExperienceEventDispatcher experience,
            IPowerUpsEventDispatcher powerUps,
            IDaubersEventDispatcher daubers,
            IAchievementEventDispatcher achievements,
            IFramesEventDispatcher frames,
            ICollectionsEventDispatcher collections,
            ITotalBingosEventDispatcher totalBingos,
            ICitiesCompletedEventDispatcher citiesCompleted,
            IBoostsEventDispatcher boosts,
            ICityTicketEventDispatcher cityTickets,
            IBingoRoundsEventDispatcher bingoRounds,
            ISecondChanceEventDispatcher secondChance,
            ISubscriptionsEventDispatcher subscriptions,
            IUnlockCityEventDispatcher unlockCity,
            IOneRewardEventDispatcher oneReward,
            ITournamentEventDispatcher tournamentEventDispatcher,
            Chat.Emoticons.IEmoticonsEventDispatcher emoticonsEventDispatcher,
            Albums.Common.Stickers.IStickersEventDispatcher stickersEventDispatcher,
            Chef.External.IChefEventDispatcher chefEventDispatcher,
            IStarsProgressEventDispatcher starsProgressEventDispatcher,
            IMetaChallengeEventDispatcher metaChallengeEventDispatcher,
            IMapMilestoneEventDispatcher mapMilestoneEventDispatcher,
            IGemsCardsItemsRewardsEventDispatcher gemsCardsEventDispatcher,
            IScratchCardsEventDispatcher scratchCardsEventDispatcher,
            IBlastEventDispatcher blastEventDispatcher,
            IDiceDispatcher diceDispatcher,
            IBeeLivesEventDispatcher beeLivesEventDispatcher,
            IColoringEventDispatcher coloringEventDispatcher,
            IPickPackEventDispatcher pickPackEventDispatcher,
            IHiddenObjectsEventDispatcher hiddenObjectsEventDispatcher,
            ICraftEventDispatcher craftEventDispatcher,
            IPvpEventDispatcher pvpEventDispatcher,
            IPickCrabEventDispatcher pickCrab,
            ICollectionPassEventDispatcher collectionPassEventDispatcher)
        {
            // No argument is checked for null; a null dispatcher is stored as given and fails only
            // when a caller dereferences that property.
            Coins = coins;
            DailyCoins = dailyCoins;
            Credits = credits;
            DailyCredits = dailyCredits;
            Experience = experience;
            PowerUps = powerUps;
            Daubers = daubers;
            Achievements = achievements;
            Frames = frames;
            Collections = collections;
            TotalBingos = totalBingos;
            CitiesCompleted = citiesCompleted;
            Boosts = boosts;
            CityTickets = cityTickets;
            BingoRounds = bingoRounds;
            SecondChance = secondChance;
            Subscriptions = subscriptions;
            UnlockCity = unlockCity;
            OneReward = oneReward;
            // Parameter names do not always match property names: tournamentEventDispatcher fills
            // Tournaments and pickCrab fills PickCrab. When editing, check that each assignment
            // pairs the intended parameter.
            Tournaments = tournamentEventDispatcher;
            // These three types are partly qualified, and no using directive above imports them.
            // The compiler resolves Chat, Albums and Chef by searching outward through the
            // enclosing BB.Features.User.Inventory namespaces.
            Emoticons = emoticonsEventDispatcher;
            Stickers = stickersEventDispatcher;
            Chef = chefEventDispatcher;
            StarsProgress = starsProgressEventDispatcher;
            MetaChallenge = metaChallengeEventDispatcher;
            MapMilestone = mapMilestoneEventDispatcher;
            GemsCards = gemsCardsEventDispatcher;
            ScratchCards = scratchCardsEventDispatcher;
            Blast = blastEventDispatcher;
            Dice = diceDispatcher;
            BeeLives = beeLivesEventDispatcher;
            Coloring = coloringEventDispatcher;
            PickPack = pickPackEventDispatcher;
            HiddenObjects = hiddenObjectsEventDispatcher;
            Craft = craftEventDispatcher;
            Pvp = pvpEventDispatcher;
            PickCrab = pickCrab;
            CollectionPass = collectionPassEventDispatcher;
        }

        /// <summary>
        /// Each property is read-only after construction, so the set of dispatchers is fixed for
        /// the object's lifetime and is shared by all consumers holding this instance.
        /// </summary>
        public ICoinsEventDispatcher Coins { get; }
        public IDailyCoinsEventDispatcher DailyCoins { get; }
        public ICreditsEventDispatcher Credits { get; }
        public IDailyCreditsEventDispatcher DailyCredits { get; }
        public IExperienceEventDispatcher Experience { get; }
        public IPowerUpsEventDispatcher PowerUps { get; }
        public IDaubersEventDispatcher Daubers { get; }
        public IAchievementEventDispatcher Achievements { get; }
        public IFramesEventDispatcher Frames { get; }
        public ICollectionsEventDispatcher Collections { get; }
        public ITotalBingosEventDispatcher TotalBingos { get; }
        public ICitiesCompletedEventDispatcher CitiesCompleted { get; }
        public IBoostsEventDispatcher Boosts { get; }
        public ICityTicketEventDispatcher CityTickets { get; }
        public IBingoRoundsEventDispatcher BingoRounds { get; }
        public ISecondChanceEventDispatcher SecondChance { get; }
        /// <summary>
        /// SubscriptionsUpdateProcessor implements this interface together with an event producer
        /// interface; through this property only the dispatcher interface's members are visible.
        /// </summary>
        public ISubscriptionsEventDispatcher Subscriptions { get; }
        public IUnlockCityEventDispatcher UnlockCity { get; }
        public IOneRewardEventDispatcher OneReward { get; }
        /// <summary>
        /// TournamentEventDispatcher implements this interface and the tournament repository
        /// interface, so one instance can serve both roles; here only the dispatcher members are
        /// visible.
        /// </summary>
        public ITournamentEventDispatcher Tournaments { get; }
        public Chat.Emoticons.IEmoticonsEventDispatcher Emoticons { get; }
        public Albums.Common.Stickers.IStickersEventDispatcher Stickers { get; }
        public Chef.External.IChefEventDispatcher Chef { get; }
        public IStarsProgressEventDispatcher StarsProgress { get; }
        public IMetaChallengeEventDispatcher MetaChallenge { get; }
        public IMapMilestoneEventDispatcher MapMilestone { get; }
        public IGemsCardsItemsRewardsEventDispatcher GemsCards { get; }
        public IScratchCardsEventDispatcher ScratchCards { get; }
        public IBlastEventDispatcher Blast { get; }
        public IDiceDispatcher Dice { get; }
        public IBeeLivesEventDispatcher BeeLives { get; }
        public IColoringEventDispatcher Coloring { get; }
        /// <summary>
        /// Craft is declared before PickPack here but after it in the constructor; declaration
        /// order has no effect on behaviour.
        /// </summary>
        public ICraftEventDispatcher Craft { get; }
        public IPickPackEventDispatcher PickPack { get; }
        public IHiddenObjectsEventDispatcher HiddenObjects { get; }
        public IPvpEventDispatcher Pvp { get; }
        public IPickCrabEventDispatcher PickCrab { get; }
        public ICollectionPassEventDispatcher CollectionPass { get; }
    }
}
