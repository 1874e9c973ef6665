/*
 * Single surface over one city, exposing its name, type, postcard paths, model, collection and
 * tiers info. It also answers lock, availability, visibility, early-access, update, cost, stars
 * and bonus-room questions. Neighbouring and bonus cities are reached through try-pattern calls
 * that return false when there is nothing to give back. Level rewards are read per level and
 * filtered by reward categories.
 */
using System;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Models.Collections;
using BB.Features.Stars.Models;

namespace BB.Features.City
{
    public interface ICityFacade
    {
        string Name { get; }

        CityType Type { get; }

        string PostcardAssetPath { get; }

        CityModel City { get; }

        Collection Collection { get; }

        ITiersInfo TiersInfo { get; }

        bool Locked { get; }

        bool IsUnlockedByLevel { get; }

        bool UnlocksNextCity { get; }

        bool IsHidden();

        string SmallPostcardAssetPath { get; }

        int UnlockLevel { get; }

        bool IsAvailable { get; }

        bool IsTimeLimited { get; }

        bool IsBingoMapCity { get; }

        bool IsEarlyAccessPurchased();

        bool RequiresUpdate();

        bool TryGetBonusCityFacade(out ICityFacade city);

        /// <summary>
        /// The predicate is applied to int city ids; the out id is meaningful only when the call
        /// returns true.
        /// </summary>
        bool TryGetNextCityId(Func<int, bool> predicate, out int id);

        bool TryGetPreviousCityId(out int city);

        int GetCost();

        bool SupportsStars { get; }

        bool SupportsBonusRoomOnMap { get; }

        StarsProgressInfo GetStarsProgressInfo();

        /// <summary>
        /// The rewards of one level of the city; the callers pick the reward of the type they look
        /// for.
        /// </summary>
        System.Collections.Generic.IEnumerable<BB.Features.Models.Rewards.RewardModel> GetCityLevelRewards(int level, RewardCategories categories);
    }
}
