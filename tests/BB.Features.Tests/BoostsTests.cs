/*
 * Checks that BoostsManager.Update keeps a boost that starts one day from now in the repository
 * and reports no active boost for its city.
 */
using System;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Communication.Authentication.Dto;
using Monosyne;
using Xunit;

namespace BB.Features.Tests
{
    public class BoostsTests
    {
        [Fact]
        public void Boost_that_starts_tomorrow_is_kept_for_a_later_update()
        {
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var repository = new BoostsRepository();
            // date_activated is now plus 86400 seconds, so the boost starts one day ahead and
            // expires two days ahead.
            repository.Add(new BoostModel(new BoostDto { city_id = 3, type_id = 1, date_activated = now + 86400, expiration = now + 2 * 86400 }));

            using (var events = new GameEventAggregator())
            using (var manager = new BoostsManager(repository, new FramePulse(), events))
            {
                manager.Update();

                Assert.Single(repository.List());
                Assert.Empty(manager.GetActiveCityBoosts(3));
            }
        }
    }
}
