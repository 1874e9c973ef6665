/*
 * Checks the player's inventory in three separate pieces: the collection items service and
 * equipment command from InventoryModule, the power-ups dispatcher from UserModule's Authenticated
 * scope, and the achievements reward comparer. The power-ups dispatcher is fed through
 * SessionUpdateService. Server calls are answered through Answers.Of with delegates that record
 * their arguments. Each test therefore reads both what was sent and what the shared GameSession
 * holds afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User;
using BB.Features.Communication.User.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Inventory;
using BB.Features.Inventory.Achievements.Models;
using BB.Features.Inventory.Achievements.Models.Comparers;
using BB.Features.Inventory.CollectionItems.Communication.Api;
using BB.Features.Inventory.CollectionItems.Communication.Dto;
using BB.Features.Inventory.CollectionItems.Communication.Service;
using BB.Features.Inventory.Composition;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Rewards.Converters;
using BB.Features.User.Composition;
using BB.Features.User.Inventory.PowerUps;
using BB.Features.User.Models;
using DynamicConfig;
using Ioc;
using Ioc.Autofac;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// The inventory as BB.App's AuthScopeUpdatedModules composes it (InventoryModule; Passport is the newer
        /// profile, and nothing composes Inventory's older copies).
        /// </summary>
        [Fact]
        public async Task The_inventory_lists_the_tier_rewards_the_server_answers_and_sends_only_the_changed_equipment()
        {
            // Starting equipment: dauber 3, colour 2, frame 5.
            var session = new GameSession { UserInventory = new UserInventoryModel { DauberId = 3, DauberColor = 2, FrameId = 5 } };
            var asked = new List<int>();
            var sent = new List<IDictionary<string, object>>();
            // Two tier answers: the first reward carries no item_id, the second item_id 4.
            var answer = new CollectionItemsGetRewardsResponseDto
            {
                tiersRewards = new[]
                {
                    new CollectionItemsTierRewardsResponseDto { achievementId = 11, rewards = new[] { new RewardDto { type_id = RewardType.Coins, amount = 500 } } },
                    new CollectionItemsTierRewardsResponseDto { achievementId = 12, rewards = new[] { new RewardDto { type_id = RewardType.Credits, amount = 7, item_id = 4 } } }
                }
            };

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new InventoryModule().Load(builder);
                builder.RegisterInstance(session);
                builder.RegisterInstance<IRewardConverter>(new RewardConverter(null, null, null));
                builder.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() => new NetworkExecutionStrategyBuilder(
                    Answers.Of<IErrorHandler>(), null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                // Records the first argument, the id asked for, and returns the prepared answer.
                builder.RegisterInstance(Answers.Of<ICollectionItemsApi>(("ProcessGetRewardsResponseAsync",
                    (Func<object[], object>)(args => { asked.Add((int)args[0]); return Task.FromResult(answer); }))));
                // Records each equipment dictionary sent and answers with an empty response.
                builder.RegisterInstance(Answers.Of<IUserApi>(("UpdateEquipmentAsync",
                    (Func<object[], object>)(args => { sent.Add((IDictionary<string, object>)args[0]); return Task.FromResult(new UpdateEquipmentResponse()); }))));
                builder.Build();

                // 7 is the id asked for; it is expected to reach the API unchanged.
                var rewards = await container.Resolve<ICollectionItemsCommunicationService>().RequestGetTiersRewardsAsync(7, CancellationToken.None);

                Assert.True(rewards.IsCompleted);
                Assert.Equal(new[] { 7 }, asked);
                Assert.Equal(new[] { 11, 12 }, rewards.Result.TiersRewards.Select(t => t.AchievementId));
                // A reward with no item_id comes back with ItemId -1, while 4 is kept.
                Assert.Equal((RewardType.Coins, 500L, -1), (rewards.Result.TiersRewards[0].Rewards.Single().Type, rewards.Result.TiersRewards[0].Rewards[0].Amount, rewards.Result.TiersRewards[0].Rewards[0].ItemId));
                Assert.Equal((RewardType.Credits, 7L, 4), (rewards.Result.TiersRewards[1].Rewards.Single().Type, rewards.Result.TiersRewards[1].Rewards[0].Amount, rewards.Result.TiersRewards[1].Rewards[0].ItemId));

                // The player keeps the dauber and frame and picks another colour: only the colour goes to the server.
                var equip = container.Resolve<IUpdateEquipmentCommand>();
                // (3, 4, 5) against the session's (3, 2, 5): only the colour differs.
                await equip.ExecuteAsync(3, 4, 5, CancellationToken.None);
                Assert.Equal(new Dictionary<string, object> { ["dauber_color"] = 4 }, Assert.Single(sent));
                // The session holds the new values after the request.
                Assert.Equal((3, 4, 5), (session.UserInventory.DauberId, session.UserInventory.DauberColor, session.UserInventory.FrameId));

                // Nothing changed: no request.
                await equip.ExecuteAsync(3, 4, 5, CancellationToken.None);
                Assert.Single(sent);
            }
        }

        /// <summary>
        /// The player's power-ups as the Authenticated scope keeps them (UserModule): the check-updates answer lists them
        /// by type, a fired one is taken, and one the next answer no longer holds leaves the inventory.
        /// </summary>
        [Fact]
        public async Task The_check_updates_answer_fills_the_power_ups_and_a_used_one_leaves_them()
        {
            var session = new GameSession { GameInfo = new GameInfoModel(), UserProfile = new UserProfileModel() };
            // Two answers served in turn: two single daubs and one instant win, then only the two
            // single daubs.
            var answers = new Queue<CheckUpdatesResponse>(new[]
            {
                new CheckUpdatesResponse { powerupsHash = new Dictionary<int, int> { [(int)PowerUpType.SingleDaub] = 2, [(int)PowerUpType.InstantWin] = 1 } },
                new CheckUpdatesResponse { powerupsHash = new Dictionary<int, int> { [(int)PowerUpType.SingleDaub] = 2 } }
            });
            var reported = new List<ReportableError>();

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new UserModule().Load(builder);
                builder.RegisterInstance(session);
                // Every error handed to the handler is recorded, so the test can count reports.
                builder.RegisterInstance(Answers.Of<IErrorHandler>(("Handle", (Func<object[], object>)(args => { reported.Add((ReportableError)args[0]); return null; }))));
                builder.Build();

                using (var scope = container.OpenScope("Authenticated", b => { }))
                {
                    var powerUps = scope.Resolve<IPowerUpsEventDispatcher>();
                    // The power-ups dispatcher is the only check-updates processor, so each
                    // RunOnceAsync passes its answer to that one processor.
                    var updates = new SessionUpdateService(Answers.Of<IDynamicConfig>(), Answers.Of<IUserApi>(("CheckUpdatesAsync",
                            (Func<object[], object>)(args => Task.FromResult(answers.Dequeue())))), null, Answers.Of<BB.Features.FeatureFlags.IFeatureFlagsProcessor>(),
                        new[] { (ICheckUpdatesResponseProcessor)powerUps },
                        () => new NetworkExecutionStrategyBuilder(Answers.Of<IErrorHandler>(), null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()),
                        null, null, new ServerSession("s", 1, "t", null, DateTime.UtcNow, "d", false, "l", "1", 7));

                    // The first answer fills the power-ups by type with its counts.
                    await updates.RunOnceAsync(null, CancellationToken.None);
                    Assert.Equal(new Dictionary<PowerUpType, long> { [PowerUpType.SingleDaub] = 2, [PowerUpType.InstantWin] = 1 }, session.GameInfo.PowerUps);

                    // Taking the one instant win leaves its entry at 0, still listed.
                    powerUps.Take(PowerUpType.InstantWin);
                    Assert.Equal(0, session.GameInfo.PowerUps[PowerUpType.InstantWin]);
                    // The second answer lacks instant win, so its entry leaves the inventory
                    // instead of staying at 0.
                    await updates.RunOnceAsync(null, CancellationToken.None);
                    Assert.Equal(new Dictionary<PowerUpType, long> { [PowerUpType.SingleDaub] = 2 }, session.GameInfo.PowerUps);
                    Assert.Empty(reported);

                    // Firing more than the player holds is reported once, as the validator checks.
                    powerUps.Take(PowerUpType.SingleDaub, 3);
                    // 2 - 3 = -1, then -1 - 1 = -2: the count may go below zero, and only one
                    // report is expected over the two takes.
                    powerUps.Take(PowerUpType.SingleDaub);
                    Assert.Equal(-2, session.GameInfo.PowerUps[PowerUpType.SingleDaub]);
                    Assert.Single(reported);
                }
            }
        }

        /// <summary>
        /// Uncollected achievements by reward: one without credits comes first, then credits rise, whatever order they arrive in.
        /// </summary>
        [Fact]
        public void Achievements_by_reward_put_the_one_without_credits_first_then_rising_credits()
        {
            // Coins run opposite to credits, so an order led by coins would fail the assertion.
            var list = new List<AchievementViewModelBase>
            {
                new AchievementViewModelBase { Id = 3, Credits = 200, Coins = 10 },
                new AchievementViewModelBase { Id = 2, Credits = 0, Coins = 50 },
                new AchievementViewModelBase { Id = 1, Credits = 100, Coins = 90 }
            };

            list.Sort(new AchievementsViewModelRewardComparer());

            // Credits 0, 100 and 200 give ids 2, 1, 3.
            Assert.Equal(new[] { 2, 1, 3 }, list.Select(a => a.Id));
        }
    }
}
