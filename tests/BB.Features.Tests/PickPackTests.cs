/*
 * Checks that the pick pack views factory, composed from PickPackModule, still returns a benefit
 * badge when creating its asset fails. The resource command stub throws a ContentException, and
 * the test expects a completed result whose badge gives back the same disposable from both
 * AddOwnership and RemoveOwnership.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PickPack.Composition;
using BB.Features.PickPack.Factories;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using Monosyne.Utils;
using Ioc;
using Ioc.Autofac;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class PickPackTests
    {
        /// <summary>A pack's benefit badge whose asset is missing is the do-nothing badge; what a caller registers through it comes back to it.</summary>
        [Fact]
        public async Task A_benefit_badge_without_its_asset_hands_back_what_is_registered_through_it()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new PickPackModule().Load(builder);
                // Every ExecuteAsync call throws, so any resource creation made through this
                // command fails with a content error.
                builder.RegisterInstance(Answers.Of<ICreateResourceCommand>(("ExecuteAsync", (Func<object[], object>)(a => throw new ContentSystem.ContentException("no badge asset")))));
                builder.RegisterInstance(Answers.Of<IUiFactory>());
                builder.RegisterInstance(Answers.Of<IResourceConfigLoader>());
                builder.Build();

                var badge = await container.Resolve<IPickPackViewsFactory>().CreateBenefitBadgeViewAsync(3, "summer", CancellationToken.None);
                var owned = new DisposableSource(() => { });

                // The awaited call yields an operation result, which must report completion rather
                // than failure even though the asset is missing.
                Assert.True(badge.IsCompleted);
                Assert.Same(owned, badge.Result.AddOwnership(owned));
                Assert.Same(owned, badge.Result.RemoveOwnership(owned));
            }
        }
    }
}
