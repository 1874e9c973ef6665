using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Environment;
using BB.Features.Communication;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock;
using BB.Features.GradualUnlock.Dto;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.ItemLockers;
using BB.Features.GradualUnlock.Model;
using BB.Features.Utils;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using Ioc;
using Ioc.Autofac;
using Monosyne.Threading;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class GradualUnlockTests
    {
        /// <summary>
        /// Chef is locked until level 5 in the player's data; once it unlocks (the feature unlocked
        /// command sets it Unlocking) its locker reveals Chef's lobby icon: the dock is refreshed, and
        /// the locker is done when the dock's Chef icon has played its unlock.
        /// </summary>
        [Fact]
        public async Task Chefs_locker_refreshes_the_dock_and_ends_when_the_docks_chef_icon_is_unlocked()
        {
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                "featured_docks:\n  seasonal_tab_id: 3\n  bonus_tab_id: 4\n")));
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new BB.Features.FeaturedDocks.Composition.FeaturedDocksModule().Load(builder);
                new BB.Features.GradualUnlock.Composition.GradualUnlockModule().Load(builder);
                // The lobby's scene, as UtilsModule registers it.
                builder.Register<ISceneHolder, SceneHolder>().InstancePerMatchingLifetimeScope("Authenticated");
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment()).Keyed(Threads.Game);
                // What the other lockers take (teams, the pre-game rack's event widget) and the features
                // the docks' items come from: blank answers, as only Chef is in the player's data and the
                // docks are not built here.
                foreach (var type in typeof(FeaturedDocksItemModelFactory).GetConstructors()[0].GetParameters().Select(p => p.ParameterType)
                             .Where(t => t.IsInterface && t != typeof(IFeaturedDocksBadgeDataRepository))
                             .Concat(new[] { typeof(BB.Features.City.ICityMapper), typeof(BB.Features.FeaturedSystem.Features.IFeatureFactory),
                                 typeof(BB.Features.SpecialEvents.Common.ISpecialEventsFeaturedDocksItemBuilder),
                                 typeof(BB.Features.Teams.Common.ITeamsSettings), typeof(BB.Features.Teams.Common.ITeamsFeatureStateHolder),
                                 typeof(BB.Features.Teams.Common.Events.ITeamsEventProducer), typeof(BB.Features.PreGameRack.IPreGameRackEventWidgetStateHolder) }))
                    builder.RegisterInstance(type, typeof(Answers).GetMethod(nameof(Answers.Of)).MakeGenericMethod(type)
                        .Invoke(null, new object[] { Array.Empty<(string, object)>() }));
                builder.Build();

                using (var session = container.OpenScope("Authenticated"))
                {
                    session.Resolve<IRequestCollector<GradualUnlockFeatureDto>>().Collect(Answers.Of<IDataEnumerator<GradualUnlockFeatureDto>>(
                        ("Enumerate", new[] { new GradualUnlockFeatureDto { feature = "chef", locked = true, unlockType = "level", unlockAtLevel = 5 } })));
                    var chef = session.Resolve<IGradualUnlockRepository>().Get(GradualUnlockFeature.Chef);
                    chef.State = GradualUnlockState.Unlocking;
                    session.Resolve<ISceneHolder>().Scene = SceneType.BingoMap;
                    var refreshes = 0;
                    session.Resolve<IFeaturedDocksConfigurationProvider>().ConfigurationUpdated += () => refreshes++;

                    var unlocking = Task.WhenAll(session.Resolve<IGradualUnlockItemLocker[]>().Select(l => l.TryUnlockAsync(CancellationToken.None)));

                    // The icon is out of the locked set and the docks are told to reload their configuration.
                    Assert.False(chef.HasLockedItem(GradualUnlockLockableItem.LobbyIcon));
                    Assert.Equal(1, refreshes);
                    Assert.False(unlocking.IsCompleted);

                    // The dock's Chef icon plays its unlock (LockableFeaturedDockIconButtonController reports it).
                    container.Resolve<FeaturedDockEventAggregator>().FeatureIconUnlocked.Raise(ItemType.Chef);
                    await unlocking.WaitAsync(TimeSpan.FromSeconds(5));
                }
            }
        }
    }
}
