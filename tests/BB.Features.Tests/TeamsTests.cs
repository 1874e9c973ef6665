/*
 * Tests the team screen and the team models: opening the team popup with and without a team,
 * converting a game-cycle answer, paging team logos and removing an invitation row.
 * OpenTeamScreenAsync loads the teams module into a signed-in scope over a container that holds
 * the showing-behavior module and the controller factory. The teams API answers two calls, and the
 * create-controller command records each controller type asked for and answers Close. The other
 * tests build models directly and check one derived value each.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bonuses.Commands;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.ResourceConfig;
using BB.Features.Resources.Loader;
using BB.Features.Rewards.Converters;
using BB.Features.SocialNetwork.Friends;
using BB.Features.Teams.Common.Composition;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.MainTeamScreen;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.Teams.TeamManagement;
using BB.Features.Teams.TeamManagement.Models;
using BB.Features.User.Models;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using PackageAttributes;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class TeamsTests
    {
        /// <summary>The team assets are present, as the resource preloader reports them.</summary>
        private class AssetsPresent : IPreloadResourcesCommand
        {
            /// <summary>
            /// Reports every preload as succeeded at once, whatever the checkpoint, mode or overlay
            /// flag.
            /// </summary>
            public Task<bool> ExecuteAsync(Checkpoints checkpoint, IViewContext viewContext, CancellationToken cancellationToken, PreloadMode mode = PreloadMode.TryOnce, bool withOverlay = default)
                => Task.FromResult(true);
        }

        /// <summary>The team management config as the remote resources hold it.</summary>
        private class Configs : IResourceConfigLoader
        {
            /// <summary>
            /// Answers any config path with one logo category of two logos, cast through object to
            /// the requested type; asking for any type other than TeamManagementConfig fails the
            /// cast.
            /// </summary>
            public Task<OperationResult<TModel>> GetConfigAsync<TModel>(string path, CancellationToken token) where TModel : class
                => Task.FromResult(new OperationResult<TModel>((TModel) (object) new TeamManagementConfig
                {
                    LogoCategories = new[] { new TeamLogoCategory { LogoIds = new[] { "logo_1", "logo_2" } } }
                }));

            public TModel GetConfig<TModel>(string path) => throw new NotSupportedException();
        }

        private class TestGame : Game
        {
            public TestGame() : base(null)
            {
            }
        }

        private class NoOverlay : IOverlayFactory, IDisposable
        {
            /// <summary>
            /// Every Show variant returns the factory itself as the handle, and its Dispose does
            /// nothing.
            /// </summary>
            public IDisposable Show(IViewContext viewContext, OverlaySettings settings) => this;
            public IDisposable Show(ContainerNode view, OverlaySettings settings) => this;
            public IDisposable ShowHighlighted(ContainerNode view, OverlaySettings settings, params AbstractNode[] highlightTargets) => this;
            public IDisposable ShowSpinner(ContainerNode view) => this;
            public IDisposable ShowSpinner(ContainerNode view, string text) => this;
            public IDisposable ShowSpinnerWithOverlay(ContainerNode view) => this;
            public void Dispose() { }
        }

        private static async Task<(IOperationResult<TeamNavigationModel> Result, List<Type> Created)> OpenTeamScreenAsync(TeamDto myTeam)
        {
            // Only two calls have answers: the player's team info returns the given team, and the
            // game cycle fails with an ApiResponseException for clans/game-cycle.
            var api = Answers.Refusing<ITeamsApi>(("GetMyTeamInfoAsync", Task.FromResult(myTeam)),
                // The game cycle call answers that the player is in no team yet (the code the service lets through).
                ("GetGameCycleAsync", Task.FromException<TeamGameCycleResponse>(new ApiResponseException("clans/game-cycle", 1022))));
            var created = new List<Type>();
            var createControllerCommand = Answers.Refusing<ICreateControllerCommand>(("CreateAndAddControllerAsync", (Func<MethodInfo, object[], object>)((m, a) =>
            {
                // The controller type is the first generic argument of the intercepted method; it
                // is recorded and answered with Close, so no controller is built.
                created.Add(m.GetGenericArguments()[0]);
                return Task.FromResult(new OperationResult<TeamNavigationModel>(TeamNavigationModel.Close));
            })));

            var game = new TestGame();
            IContainer container = new AutofacContainer();
            var builder = container.CreateBuilder();
            new ShowingBehaviorModule().Load(builder);
            builder.Register<IControllerFactory, ControllerFactory>();
            // The root container holds only showing behavior and the controller factory; the teams
            // parts live in the scope opened next.
            builder.Build();
            // The team screen's command and communication service come from the module as the game composes it,
            // in the signed-in scope its per-session parts belong to.
            var scope = container.OpenScope("Authenticated", b =>
            {
                new TeamsModule().Load(b);
                b.RegisterInstance(api);
                b.RegisterInstance(createControllerCommand);
                b.RegisterInstance<IPreloadResourcesCommand>(new AssetsPresent());
                b.RegisterInstance<IOverlayFactory>(new NoOverlay());
                b.RegisterInstance<IResourceConfigLoader>(new Configs());
                // Registered as a factory function, so each call makes a new builder with null
                // collaborators and no error converters.
                b.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                    new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                // An empty game session with no user profile, since these tests never read the
                // player.
                b.RegisterInstance(new GameSession());
                b.RegisterInstance(Answers.Of<ISocialNetworkFriendsDataConverter>());
                b.RegisterInstance(Answers.Of<IRewardConverter>());
                b.RegisterInstance(Answers.Of<ISilentErrorHandler>());
                b.RegisterInstance(Answers.Of<ICollectBonusErrorHandler>());
            });
            var command = scope.Resolve<IOpenTeamPopupCommand>();
            var canvas = new ContainerNode(game);
            var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                new global::EventStream.EventStream(null, null, new global::EventStream.EventStreamSettings(), null),
                container.Resolve<IShowingBehaviorManager>());
            // A root controller on the canvas, started so the command has a parent for the team
            // screen.
            var root = container.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
            root.Start();

            // The command's result and the recorded controller types both go back to the calling
            // test.
            var result = await command.ExecuteAsync(root);
            return (result, created);
        }

        [Fact]
        public async Task The_team_screen_opens_the_join_popup_when_the_server_says_the_player_has_no_team()
        {
            // An empty TeamDto stands for no team: the result is JoinPopup and no controller is
            // asked for.
            var (result, created) = await OpenTeamScreenAsync(new TeamDto());

            Assert.True(result.IsCompleted);
            Assert.Equal(TeamNavigationType.JoinPopup, result.Result.Type);
            Assert.Empty(created);
        }

        [Fact]
        public async Task The_team_screen_opens_the_team_popup_for_the_players_team()
        {
            // A full team record opens the team popup: exactly one TeamPopupController is asked
            // for, and its Close answer comes back as the command's result.
            var (result, created) = await OpenTeamScreenAsync(new TeamDto { clanId = "team-7", name = "Bingo Bunch", type = "PUBLIC", role = "MEMBER", avatarId = "logo_2", joinRestrictions = new TeamJoinRestrictions() });

            Assert.True(result.IsCompleted);
            Assert.Same(TeamNavigationModel.Close, result.Result);
            Assert.Equal(new[] { typeof(TeamPopupController) }, created);
        }

        [Fact]
        public void A_reached_milestone_waits_for_the_shared_goal_and_a_mate_halfway_to_the_only_milestone_shows_half_a_bar()
        {
            // The session user id is me, which matches the first member, so Mates[0] below is the
            // other member.
            var converter = new TeamsDataConverter(Answers.Of<ISocialNetworkFriendsDataConverter>(),
                new GameSession { UserProfile = new UserProfileModel { UserId = "me" } }, Answers.Of<IRewardConverter>());
            // Both members get empty user info; only their ids matter to the model.
            var members = new[] { "me", "mate" }.SelectArray(id => new TeamMemberResponse { userId = id, userInfo = new TeamMemberInfoResponse() });
            var model = converter.ToGameCycleModel(new TeamGameCycleResponse
            {
                viewClanInfo = new ViewedTeamDto { members = members },
                gameCycleInfo = new TeamGameCycleInfoDto
                {
                    // The player reached the only milestone; the team has 400 of its 1000 shared-goal trophies.
                    userCurrentProgressTrophies = 100, sharedGoalCurrentProgressTrophies = 400, sharedGoalTargetTrophies = 1000,
                    milestones = new[] { new TeamMilestoneDto { targetTrophies = 100, userRewards = new SkuRewardDto[0] } },
                    clanMateProgresses = new[] { new TeamMateProgressDto { userId = "mate", userCurrentProgressPoints = 50 } },
                    notCollectedRewardsFromPreviousCycles = new TeamMilestoneDto[0]
                }
            }, new string[0]);

            // The player's 100 trophies meet the only milestone's target of 100, while the shared
            // goal stands at 400 of 1000; the milestone's status is Achieved.
            Assert.Equal(TeamGameCycleMilestoneStatus.Achieved, model.Milestones[0].Status);
            // The mate's 50 points against the only milestone's 100 give 50f, half of a 0 to 100
            // bar.
            Assert.Equal(50f, model.Mates[0].VisualProgress);
        }

        [Fact]
        public void The_logo_page_shows_the_logos_of_a_partly_filled_last_column()
        {
            // 23 logos fill the 4 by 3 layout unevenly, so the last column is only partly filled.
            var logos = new SelectTeamLogoViewModel[23];
            for (var i = 0; i < logos.Length; i++) logos[i] = new SelectTeamLogoViewModel { LogoId = "logo_" + i };
            var model = new SelectTeamLogoDataModel(4, 3, logos);

            // The index made from 1 and the last column must reach logos[22], the final logo, even
            // though that column is short.
            Assert.Same(logos[22], model.Data(model.CreateIndex(1, model.ColumnsCount - 1)));
        }

        [Fact]
        public void Removing_an_invitation_removes_its_own_row()
        {
            // Local function that builds a row whose invitation carries the given id; every other
            // field is fixed.
            TeamInvitationTemplateModel Row(string id) => new(new TeamInvitationModel(id, "Ann", 0, false, new TeamModel()), null);
            var first = Row("inv-1");
            var table = new TeamInvitationsTableModel(new List<TeamInvitationTemplateModel> { first, Row("inv-2") });
            var removedRows = new List<int>();
            // Collects the starting row index of each RowsRemoved event.
            table.RowsRemoved += (row, count) => removedRows.Add(row);

            // Removing the first of two rows must report row 0, the removed row's own index,
            // rather than any other row's.
            table.Remove(first);

            Assert.Equal(new[] { 0 }, removedRows);
        }
    }
}
