/*
 * Builds the team game-cycle map view and keeps it in step with scrolling, member clicks and
 * milestone collection. OnInitialize creates the view and loads the config. Both must exist before
 * OnStart, which uses the view and, through the click handlers, the config offsets. OnStart
 * attaches scrolling, jumps to a progress point and sets up every milestone's rewards in turn.
 * Only if the controller is still alive does it announce creation and subscribe to clicks and
 * collection events. A member click scrolls the member into view and then opens a tooltip
 * controller. OnStop undoes the subscriptions and OnDispose disposes the view.
 */
using System;
using BB.Commands;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Rewards.Command;
using BB.Features.ResourceConfig;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using BB.Utils;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CommonModules.MemberTooltip;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Teams.MainTeamScreen.GameCycle.Events;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.Features.Teams.MainTeamScreen.GameCycle.Views;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Ioc;

namespace BB.Features.Teams.MainTeamScreen.GameCycle {
    class TeamGameCycleController : ControllerBase {
        /// <summary>
        /// Scroll target given as a progress fraction, where 1 means PersonalGoalProgress equals
        /// PersonalGoalTarget.
        /// </summary>
        private const int LastMilestoneProgress = 1;
        
        private readonly Parameters _parameters;
        private readonly ITeamsGameCycleViewFactory _viewFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ITeamPopupPathResolver _pathResolver;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly ITeamsEventProducer _eventProducer;
        private readonly ITutorialStepsRepository _tutorialStepsRepository;

        /// <summary>
        /// Created in OnInitialize; RulePosition and every handler read it, so they are only valid
        /// after initialization.
        /// </summary>
        private ITeamGameCycleMapView _view;
        /// <summary>
        /// Binding returned by SetScroll in OnStart and released in OnStop.
        /// </summary>
        private IDisposable _setScrollDisposable;
        /// <summary>
        /// Supplies the row, top and bottom offsets that ScrollToMemberAsync uses to keep a clicked
        /// member inside the viewport.
        /// </summary>
        private TeamsGameCycleConfig _config;

        public TeamGameCycleController(Parameters parameters, 
            ITeamsGameCycleViewFactory viewFactory, 
            ISetupRewardsComponentCommand setupRewardsComponentCommand, 
            ITeamsAnalytics teamsAnalytics,
            ICreateControllerCommand createControllerCommand, 
            ITeamsEventProducer eventProducer,
            IResourceConfigLoader resourceConfigLoader,
            ITeamPopupPathResolver pathResolver,
            ITutorialStepsRepository tutorialStepsRepository)
        {
            _parameters = parameters;
            _viewFactory = viewFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _createControllerCommand = createControllerCommand;
            _eventProducer = eventProducer;
            _resourceConfigLoader = resourceConfigLoader;
            _pathResolver = pathResolver;
            _teamsAnalytics = teamsAnalytics;
            _tutorialStepsRepository = tutorialStepsRepository;
        }

        public Vector2D RulePosition => _view.RulePosition;
        
        protected override void OnInitialize() {
            _view = _viewFactory.CreateTeamGameCycleMapView(_parameters.Model, Canvas);
            _config = _resourceConfigLoader.GetConfig<TeamsGameCycleConfig>(_pathResolver.GetTeamGameCycleConfigPath());
        }

        /// <summary>
        /// Everything after the await runs only once all milestone rewards have been set up.
        /// </summary>
        protected override async void OnStart()
        {
            _setScrollDisposable = _view.SetScroll(_parameters.ScrollArea);

            // Until the created-team tutorial step is completed, the map opens at the end of the
            // track instead of at the player's own progress.
            if (!_tutorialStepsRepository.IsStepCompleted(TutorialStepId.CreatedTeamTutorialCompleted))
            {
                _view.ScrollToProgress(LastMilestoneProgress);
            }
            else
            {
                // The float cast avoids integer division; for example 30 of 120 gives 0.25 rather
                // than 0.
                var progress = _parameters.Model.Me.PersonalGoalProgress / (float) _parameters.Model.Info.PersonalGoalTarget;
                _view.ScrollToProgress(progress);
            }
            
            await InitializeMilestoneRewardsAsync();
            
            // The controller may have been stopped during the await, so no event is sent and no
            // handlers are attached in that case.
            if(IsControllerDead) 
                return;

            DispatchBubblingEvent(new TeamGameCycleCreatedEvent());
            _view.OnTeamMemberClicked += OnTeamMemberClicked;
            _view.MembersGroupClicked += OnMembersGroupClicked;
            _eventProducer.MilestonesCollected.Subscribe(OnMilestonesCollected);
        }
        
        protected override void OnStop() {
            _view.OnTeamMemberClicked -= OnTeamMemberClicked;
            _view.MembersGroupClicked -= OnMembersGroupClicked;
            _eventProducer.MilestonesCollected.Unsubscribe(OnMilestonesCollected);
            // Tolerates a null binding.
            _setScrollDisposable.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        /// <summary>
        /// Awaits each milestone's reward setup one after another, finding the view milestone by
        /// the model's Index. The dead check between awaits stops the loop early, and StopToken is
        /// passed so that a running setup can be cancelled.
        /// </summary>
        private async Task InitializeMilestoneRewardsAsync() {
            foreach (var teamGameCycleMilestoneModel in _parameters.Model.Milestones) {
                if (IsControllerDead) 
                    return;

                await _setupRewardsComponentCommand.ExecuteAsync(_view.Milestones[teamGameCycleMilestoneModel.Index].RewardsComponent, teamGameCycleMilestoneModel.Rewards, StopToken);
            }
        }

        private async void OnTeamMemberClicked(TeamMemberTooltipViewModel model) {
            // Scroll-area events are ignored for the whole handler, including the awaited scroll
            // and tooltip creation.
            using (_parameters.ScrollArea.IgnoreEvents())
            {
                _teamsAnalytics.SendTeamInfoMemberInfoClicked();
                
                if (IsControllerDead)
                    return;

                // Only a single member icon attached to a parent is scrolled here, using its
                // parent's Y with zero rows, so only MembersTopOffset applies above it.
                if (!model.IsGroupMember && model.TooltipContainer.Parent != null)
                {
                    await ScrollToMemberAsync(model.TooltipContainer.Parent.TransformModel.PositionY, 0);
                }    

                var position = TeamMemberTooltipTemplatePosition.Center;
            
                // The tooltip uses the Bottom template when the container sits at or beyond half
                // the viewport height; with an 800 viewport, a Y of 450 picks Bottom and 300 keeps
                // Center.
                if (model.TooltipContainer.CalculateRelativePosition(_parameters.ScrollArea).Y >= _parameters.ScrollArea.ViewportSize.Height / 2)
                    position = TeamMemberTooltipTemplatePosition.Bottom;
            
                var parameters = new TeamMemberTooltipController.Parameters(_parameters.Model.Team, model.TooltipContainer, position, model.UserId);
            
                // The child view context is disposed once tooltip creation has been awaited.
                using (var childContext = ViewContext.CreateChild())
                {
                    await _createControllerCommand.CreateAndAddControllerAsync<TeamMemberTooltipController, TeamMemberTooltipController.Parameters, Unit>(this, parameters, null, null, childContext, Canvas, null, default, OverlaySettings.InvisibleOverlay);
                }
            }
        }

        /// <summary>
        /// The group click supplies the group's position and row count, so the top margin grows by
        /// MembersRowOffset for each row.
        /// </summary>
        private async void OnMembersGroupClicked(float position, int rowsCount)
        {
            _teamsAnalytics.SendTeamInfoMembersGroupClicked();
            await ScrollToMemberAsync(position, rowsCount);
        }

        /// <summary>
        /// Scrolls only when the position falls outside the viewport's margins; otherwise it
        /// returns a completed task. Example: RowOffset 40, 2 rows and TopOffset 20 give a top
        /// margin of 100; at ContentOffset 500, position 550 scrolls to 450. With BotOffset 60 and
        /// viewport 800, position 1300 exceeds 1240 and scrolls to 560.
        /// </summary>
        private Task ScrollToMemberAsync(float position, int rowsCount)
        {
            var scrollArea = _parameters.ScrollArea;
            
            var topAreaClickOffset = _config.MembersRowOffset * rowsCount + _config.MembersTopOffset;
            var botAreaClickOffset = _config.MembersBotOffset;

            var task = Task.CompletedTask;

            if (scrollArea.ContentOffset.Y + topAreaClickOffset > position)
            {
                // Places the position one top margin below the viewport edge, never scrolling
                // above 0.
                scrollArea.ScrollTo(new Vector2D(scrollArea.BoundingRect.X, Math.Max(position - topAreaClickOffset, 0)));

                task = GetScrollTaskAsync();
            }

            else if (scrollArea.ContentOffset.Y + scrollArea.ViewportSize.Height - botAreaClickOffset < position)
            {
                // Places the position BotOffset above the bottom edge, capped at one less than the
                // content height minus the viewport height.
                scrollArea.ScrollTo(new Vector2D(scrollArea.BoundingRect.X, Math.Min(position - scrollArea.ViewportSize.Height + botAreaClickOffset, scrollArea.ContentSize.Height - scrollArea.ViewportSize.Height - 1)));

                task = GetScrollTaskAsync();
            }

            return task;
        }

        /// <summary>
        /// Turns the scroll area's ScrollFinished event into a task through
        /// TaskUtils.FromEventSafe, using local add and remove functions and StopToken.
        /// </summary>
        private Task GetScrollTaskAsync()
        {
            return TaskUtils.FromEventSafe(AddHandler, RemoveHandler, StopToken);

            void AddHandler(Action a)
            {
                _parameters.ScrollArea.ScrollToBehaviour.ScrollFinished += a;
            }
                
            void RemoveHandler(Action a)
            {
                _parameters.ScrollArea.ScrollToBehaviour.ScrollFinished -= a;
            }
        }

        /// <summary>
        /// Ignores collection events for other cycles; each listed index is used as the key into
        /// the view's milestones.
        /// </summary>
        private void OnMilestonesCollected(TeamMilestonesCollectedEventModel eventModel)
        {
            if (eventModel.CycleId == _parameters.Model.Info.CycleId) {
                eventModel.Indexes.ForEach((i) => {
                    _view.Milestones[i].SetCollected();
                });
            }
        }

        /// <summary>
        /// The scroll area is used for scrolling, for tooltip placement relative to it, and for
        /// ignoring events during a click.
        /// </summary>
        public sealed class Parameters {
            public readonly TeamGameCycleModel Model;
            public readonly ScrollAreaNode ScrollArea;
            
            public Parameters(TeamGameCycleModel model, ScrollAreaNode scrollArea) {
                Model = model;
                ScrollArea = scrollArea;
            }
        }
    }
}
