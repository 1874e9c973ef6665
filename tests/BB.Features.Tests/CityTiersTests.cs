/*
 * Checks how TiersFactory divides city levels among tiers when tier numbers and collection numbers
 * do not line up. The city has three tiers with one level each. The two collection items carry
 * collection numbers 2 and 3. The lock-info factory returns null for every city, so lock state
 * plays no part in the result.
 */
using System.Linq;
using BB.Features.City.LockInfo;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using Xunit;

namespace BB.Features.Tests
{
    public class CityTiersTests
    {
        private class NoLockInfo : ICityLockInfoFactory
        {
            public ICityLockInfo Create(CityModel cityModel, GameSession session) => null;
        }

        /// <summary>
        /// Only the id and the last argument, the collection number, vary; the id is also used for
        /// the item's name suffix and its fourth argument.
        /// </summary>
        private static CollectionItem Item(int id, int collectionNumber) =>
            new CollectionItem(id, "item" + id, "", id, 0, CityTier.None, false, false, false,
                default(CollectionGiftType), false, false, default(SlotsGameType), 0, collectionNumber);

        [Fact]
        public void The_last_tier_takes_its_own_levels_and_those_of_the_tiers_above_it_when_tier_and_collection_numbers_differ()
        {
            var city = new CityModel
            {
                Tiers = new[]
                {
                    new TierModel("Bronze", 1, 2, new[] { new CityLevelInfo { Level = 1 } }),
                    new TierModel("Silver", 2, 3, new[] { new CityLevelInfo { Level = 2 } }),
                    new TierModel("Gold", 3, 4, new[] { new CityLevelInfo { Level = 3 } }),
                }
            };

            // The third argument passed is null.
            var tiers = new TiersFactory(new NoLockInfo()).Create(city, new[] { Item(1, 2), Item(2, 3) }, null);

            // The entry at index 1 holds only level 1, while the entry at index 2 holds levels 2
            // and 3. Gold's level 3 is therefore folded into the entry at index 2.
            Assert.Equal(new[] { 1 }, tiers[1].GetAllCityLevels().Select(l => l.Level));
            Assert.Equal(new[] { 2, 3 }, tiers[2].GetAllCityLevels().Select(l => l.Level));
        }
    }
}
