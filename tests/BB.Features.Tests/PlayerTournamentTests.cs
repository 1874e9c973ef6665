/*
 * Refreshes the player's tournament through ITournamentFacade, as PlayerTournamentModule composes
 * it in the Authenticated scope, with the server returning a DTO the test sets. The first refresh
 * reads status, rank, points, initial tab and participants from a normal answer. The second
 * refresh, after a maintenance answer is swapped in, expects the UnderMaintenance status. Rewards
 * conversion throws, because neither answer carries rewards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FeatureFlags;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Converters;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament;
using BB.Features.PlayerTournament.Communication;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Communication.Services;
using BB.Features.PlayerTournament.Composition;
using BB.Features.PlayerTournament.Icon;
using BB.Features.PlayerTournament.Tabs;
using BB.Features.PlayerTournament.Utils;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.StyleUi;
using Ioc;
using Ioc.Autofac;
using Monosyne.Threading;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class PlayerTournamentTests
    {
        /// <summary>The server's answers to the tournament calls.</summary>
        private class Server : ITournamentApi
        {
            /// <summary>
            /// Returned as is by every call; the test replaces it between the two refreshes.
            /// </summary>
            public PlayerTournamentDto Answer;
            /// <summary>
            /// Last id asked for: the facade's string id "42" has to arrive here as the int 42.
            /// </summary>
            public int AskedFor;

            public Task<PlayerTournamentDto> GetTournamentDataAsync(int tournamentId)
            {
                AskedFor = tournamentId;
                return Task.FromResult(Answer);
            }

            public Task<TournamentProcessRewardsResponse> ProcessRewardsAsync(int tournamentId) => throw new NotSupportedException();
        }

        /// <summary>The rewards converter is left out of the build; these answers carry no rewards.</summary>
        private class NoRewards : IRewardConverter
        {
            /// <summary>
            /// Any conversion throws, so a refresh that tried to convert rewards would fail the
            /// test.
            /// </summary>
            public RewardModel Convert(RewardDto dto) => throw new NotSupportedException();
            public RewardModel Convert(SkuRewardDto dto) => throw new NotSupportedException();
        }

        /// <summary>
        /// Tournament 42, live, with user 7 a participant at rank 3 and 120 points, plus user 8 at
        /// rank 2; the two answers differ only in is_maintenance.
        /// </summary>
        private static PlayerTournamentDto Answer(bool maintenance) => new PlayerTournamentDto
        {
            tournament_id = 42,
            status = TournamentStatus.Live,
            end_date = 1_900_000_000,
            current_tab_type = TournamentTabType.ParticipantLive,
            is_maintenance = maintenance,
            current_user = new CurrentUserDto { user_id = 7, status = PlayerStatus.Participant, points = 120, rank = 3 },
            participants = new[] { new UserDto { user_id = 7, points = 120, rank = 3 }, new UserDto { user_id = 8, points = 150, rank = 2 } }
        };

        [Fact]
        public async Task Facade_reads_the_players_tournament_state_from_the_servers_answer()
        {
            var server = new Server { Answer = Answer(false) };
            IContainer container = new AutofacContainer();
            // The root container is empty; everything the test uses is registered in the
            // Authenticated scope.
            container.CreateBuilder().Build();
            // The facade and its communication service come from the module as the game composes it, in the
            // signed-in scope its per-session parts belong to; the server answers through the feature's API.
            var scope = container.OpenScope("Authenticated", b =>
            {
                new PlayerTournamentModule().Load(b);
                b.RegisterInstance<ITournamentApi>(server);
                b.RegisterInstance(Answers.Of<ITournamentFrontendApi>());
                b.RegisterInstance<IRewardConverter>(new NoRewards());
                b.RegisterInstance<IStyleUiConverter>(new StyleUiConverter(null));
                b.RegisterInstance<IFeaturedDocksConverter>(new FeaturedDocksConverter(null));
                b.RegisterInstance<IFeatureFlagsFacade>(new FeatureFlagsFacade(new FeatureFlagsHolder(), null));
                b.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                b.RegisterInstance<IFeaturedDocksBadgeDataRepository>(new FeaturedDocksBadgeDataRepository(new CurrentThreadEnvironment()));
                b.RegisterInstance(Answers.Of<IRewardsHandler>());
            });
            var facade = scope.Resolve<ITournamentFacade>();

            // Same id for both refreshes, so the facade keeps one tournament and only its status
            // changes.
            var refreshed = await facade.RefreshDataFromServerAsync("42", null, CancellationToken.None);

            Assert.Equal(TournamentRefreshStatus.Ok, refreshed.Result);
            Assert.Equal(42, server.AskedFor);
            Assert.Equal("42", facade.TournamentId);
            Assert.Equal(PlayerStatus.Participant, facade.PlayerStatus);
            Assert.Equal(3, facade.PlayerRank);
            Assert.Equal(120, facade.PlayerPoints);
            // ParticipantLive in the answer maps to the Participants tab.
            Assert.Equal(TournamentTab.Participants, facade.InitialTab);
            // Both participants are kept, the current user included.
            Assert.Equal(2, System.Linq.Enumerable.Count(facade.Participants));
            // The answer sets no threshold, so reading PlayerThreshold throws instead of returning
            // a default.
            Assert.Throws<InvalidOperationException>(() => facade.PlayerThreshold);

            server.Answer = Answer(true);
            refreshed = await facade.RefreshDataFromServerAsync("42", null, CancellationToken.None);
            // Maintenance comes back as a refresh status, not as an exception.
            Assert.Equal(TournamentRefreshStatus.UnderMaintenance, refreshed.Result);
        }
    }
}
