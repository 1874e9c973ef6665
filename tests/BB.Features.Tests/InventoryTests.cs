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
using BB.Features.Inventory.CollectionItems.Communication.Api;
using BB.Features.Inventory.CollectionItems.Communication.Dto;
using BB.Features.Inventory.CollectionItems.Communication.Service;
using BB.Features.Inventory.Composition;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.User.Models;
using Ioc;
using Ioc.Autofac;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class InventoryTests
    {
        /// <summary>
        /// The inventory as 017's AuthScopeModules composes it (InventoryModule; Passport is the newer
        /// profile, and nothing composes Inventory's older copies).
        /// </summary>
        [Fact]
        public async Task The_inventory_lists_the_tier_rewards_the_server_answers_and_sends_only_the_changed_equipment()
        {
            var session = new GameSession { UserInventory = new UserInventoryModel { DauberId = 3, DauberColor = 2, FrameId = 5 } };
            var asked = new List<int>();
            var sent = new List<IDictionary<string, object>>();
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
                builder.RegisterInstance(Answers.Of<ICollectionItemsApi>(("ProcessGetRewardsResponseAsync",
                    (Func<object[], object>)(args => { asked.Add((int)args[0]); return Task.FromResult(answer); }))));
                builder.RegisterInstance(Answers.Of<IUserApi>(("UpdateEquipmentAsync",
                    (Func<object[], object>)(args => { sent.Add((IDictionary<string, object>)args[0]); return Task.FromResult(new UpdateEquipmentResponse()); }))));
                builder.Build();

                var rewards = await container.Resolve<ICollectionItemsCommunicationService>().RequestGetTiersRewardsAsync(7, CancellationToken.None);

                Assert.True(rewards.IsCompleted);
                Assert.Equal(new[] { 7 }, asked);
                Assert.Equal(new[] { 11, 12 }, rewards.Result.TiersRewards.Select(t => t.AchievementId));
                Assert.Equal((RewardType.Coins, 500L, -1), (rewards.Result.TiersRewards[0].Rewards.Single().Type, rewards.Result.TiersRewards[0].Rewards[0].Amount, rewards.Result.TiersRewards[0].Rewards[0].ItemId));
                Assert.Equal((RewardType.Credits, 7L, 4), (rewards.Result.TiersRewards[1].Rewards.Single().Type, rewards.Result.TiersRewards[1].Rewards[0].Amount, rewards.Result.TiersRewards[1].Rewards[0].ItemId));

                // The player keeps the dauber and frame and picks another colour: only the colour goes to the server.
                var equip = container.Resolve<IUpdateEquipmentCommand>();
                await equip.ExecuteAsync(3, 4, 5, CancellationToken.None);
                Assert.Equal(new Dictionary<string, object> { ["dauber_color"] = 4 }, Assert.Single(sent));
                Assert.Equal((3, 4, 5), (session.UserInventory.DauberId, session.UserInventory.DauberColor, session.UserInventory.FrameId));

                // Nothing changed: no request.
                await equip.ExecuteAsync(3, 4, 5, CancellationToken.None);
                Assert.Single(sent);
            }
        }
    }
}
