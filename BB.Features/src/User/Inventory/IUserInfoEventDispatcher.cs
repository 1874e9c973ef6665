/*
 * Single entry point to the user's inventory dispatchers. Each get-only property returns the
 * dispatcher for one kind of item or progress, from coins, credits and experience through
 * power-ups and collectibles to feature-specific ones such as tournaments, chef, dice or pvp. A
 * caller that holds this one object can reach any of them, and the set of dispatchers is fixed by
 * the implementation, since nothing here can be replaced.
 */
using BB.Features.User.Inventory.Coins;
using BB.Features.User.Inventory.Credits;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Inventory.PowerUps;
using BB.Features.User.Inventory.Daubers;
using BB.Features.User.Inventory.Achievements;
using BB.Features.User.Inventory.Frames;
using BB.Features.User.Inventory.Collections;
using BB.Features.User.Inventory.TotalBingos;
using BB.Features.User.Inventory.CitiesCompleted;
using BB.Features.Boosts;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.CityFreeRounds;
using BB.Features.SecondChance;
using BB.Features.User.Inventory.Subscriptions;
using BB.Features.City;
using BB.Features.OneReward;
using BB.Features.User.Inventory.Tournaments;
using BB.Features.Chat.Emoticons;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Chef.External;
using BB.Features.Stars;
using BB.Features.MetaChallenge.Common;
using BB.Features.MapMilestones;
using BB.Features.GemsCards;
using BB.Features.ScratchCards.Common;
using BB.Features.Blast.Common;
using BB.Features.Dice.Common;
using BB.Features.Bee.ExtraLives;
using BB.Features.Coloring.Common;
using BB.Features.Craft.Common;
using BB.Features.PickPack;
using BB.Features.HiddenObjects.Common;
using BB.Features.Pvp;
using BB.Features.PickCrab.Common;
using BB.Features.CollectionPass.Common;

namespace BB.Features.User.Inventory
{
    public interface IUserInfoEventDispatcher
    {
        #region Public Properties

        /// <summary>
        /// Coins and DailyCoins are separate dispatchers; DailyCoins can only give, not take.
        /// </summary>
        ICoinsEventDispatcher Coins { get; }

        IDailyCoinsEventDispatcher DailyCoins { get; }

        ICreditsEventDispatcher Credits { get; }

        /// <summary>
        /// DailyCredits gives a whole RewardModel, while Credits gives and takes plain long
        /// amounts.
        /// </summary>
        IDailyCreditsEventDispatcher DailyCredits { get; }

        /// <summary>
        /// Besides giving experience, this dispatcher can set the level directly.
        /// </summary>
        IExperienceEventDispatcher Experience { get; }

        /// <summary>
        /// Power-ups can be given singly or as a dictionary, and taken. This dispatcher also
        /// signals the start of changes and the end of a claim.
        /// </summary>
        IPowerUpsEventDispatcher PowerUps { get; }

        IDaubersEventDispatcher Daubers { get; }

        IAchievementEventDispatcher Achievements { get; }

        IFramesEventDispatcher Frames { get; }

        ICollectionsEventDispatcher Collections { get; }

        /// <summary>
        /// Its Give takes no arguments at all.
        /// </summary>
        ITotalBingosEventDispatcher TotalBingos { get; }

        /// <summary>
        /// Completed cities and city tickets are both given by city id only.
        /// </summary>
        ICitiesCompletedEventDispatcher CitiesCompleted { get; }

        IBoostsEventDispatcher Boosts { get; }

        ICityTicketEventDispatcher CityTickets { get; }

        IBingoRoundsEventDispatcher BingoRounds { get; }

        ISecondChanceEventDispatcher SecondChance { get; }

        /// <summary>
        /// This one sets a status per subscription type rather than giving items.
        /// </summary>
        ISubscriptionsEventDispatcher Subscriptions { get; }

        IUnlockCityEventDispatcher UnlockCity { get; }

        IOneRewardEventDispatcher OneReward { get; }

        /// <summary>
        /// Tournaments are given an int amount for a city id.
        /// </summary>
        ITournamentEventDispatcher Tournaments { get; }

        IEmoticonsEventDispatcher Emoticons { get; }

        IStickersEventDispatcher Stickers { get; }

        IChefEventDispatcher Chef { get; }

        IStarsProgressEventDispatcher StarsProgress { get; }

        IMetaChallengeEventDispatcher MetaChallenge { get; }

        IMapMilestoneEventDispatcher MapMilestone { get; }

        IGemsCardsItemsRewardsEventDispatcher GemsCards { get; }

        IScratchCardsEventDispatcher ScratchCards { get; }

        IBlastEventDispatcher Blast { get; }

        IDiceDispatcher Dice { get; }

        IBeeLivesEventDispatcher BeeLives { get; }

        IColoringEventDispatcher Coloring { get; }

        ICraftEventDispatcher Craft { get; }
        
        IPickPackEventDispatcher PickPack { get; }

        IHiddenObjectsEventDispatcher HiddenObjects { get; }

        IPvpEventDispatcher Pvp { get; }

        IPickCrabEventDispatcher PickCrab { get; }

        ICollectionPassEventDispatcher CollectionPass { get; }
        #endregion
    }
}
