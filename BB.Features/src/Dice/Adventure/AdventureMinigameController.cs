/*
 * Drives the adventure dice minigame on top of the shared controller base. It composes the step
 * scheduler, builds and caches the adventure view, stores the theme's UI config on the context and
 * runs the show sequence. Once the minigame is shown, it subscribes each dashboard mission's map
 * button and unsubscribes them on hide. A click opens the mission map popup, with map buttons
 * disabled while it is open. The cached view is set only when the builder completes, and the
 * methods that use it read it without a null check.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Dice.Adventure.Builders;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Animators;
using BB.Features.Dice.Common.Commands;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Scheduling;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Analytics;
using BB.Features.Dice.Communication.Api;
using BB.Features.Dice.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Utils;
using Core;

namespace BB.Features.Dice.Adventure
{
    internal class AdventureMinigameController : DiceMinigameControllerBase
    {
        /// <summary>
        /// Each factory receives this controller when OnInitialize builds the composite scheduler.
        /// </summary>
        private readonly Func<DiceMinigameControllerBase, DefaultStepActionScheduler> _defaultStepActionSchedulerFactory;
        private readonly Func<DiceMinigameControllerBase, SideMissionsStepActionScheduler> _sideMissionsStepActionSchedulerFactory;
        private readonly ICreateAndShowDiceMapPopupCommand _createAndShowDiceMapPopupCommand;

        private readonly IAdventureMinigameViewBuilder _minigameViewBuilder;
        private readonly IAdventureMinigameContext _context;

        private IAdventureMinigameView _view;

        /// <summary>
        /// The adventure context fills two separate base constructor parameters. It is also kept
        /// here for the theme name, the current tile index and the first-opening check.
        /// </summary>
        public AdventureMinigameController(IBoostsManager boostsManager,
            IDiceMinigameViewsFactory minigameViewsFactory, IDiceRollAnimator diceRollAnimator, IShowPopupCommand showPopupCommand,
            IAdventureMinigameContext context, IDiceCommunicationService communicationService,
            IAdventureMinigameViewBuilder minigameViewBuilder,
            Func<DiceMinigameControllerBase, SideMissionsStepActionScheduler> sideMissionsStepActionSchedulerFactory,
            Func<DiceMinigameControllerBase, DefaultStepActionScheduler> defaultStepActionSchedulerFactory,
            DiceEventAggregator diceEventAggregator,
            IDicePathResolver dicePathResolver,
            IDiceDispatcher diceDispatcher,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IDiceAssetsLoader assetsLoader, IOverlayFactory overlayFactory,
            ICreateAndShowDiceMapPopupCommand createAndShowDiceMapPopupCommand,
            DiceAnalytics diceAnalytics)
            : base(boostsManager,
                dicePathResolver,
                minigameViewsFactory,
                diceRollAnimator,
                diceEventAggregator,
                communicationService,
                showPopupCommand,
                context,
                context,
                diceDispatcher,
                featuredTriggeringSystem,
                assetsLoader,
                overlayFactory,
                diceAnalytics)
        {
            this._context = context;
            this._minigameViewBuilder = minigameViewBuilder;
            this._createAndShowDiceMapPopupCommand = createAndShowDiceMapPopupCommand;
            this._sideMissionsStepActionSchedulerFactory = sideMissionsStepActionSchedulerFactory;
            this._defaultStepActionSchedulerFactory = defaultStepActionSchedulerFactory;
        }

        protected override void OnInitialize()
        {
            // The side-missions scheduler comes before the default one in the list handed to the
            // composite.
            this.StepActionScheduler = new CompositeStepActionScheduler(new System.Collections.Generic.List<IDiceStepActionScheduler>
            {
                this._sideMissionsStepActionSchedulerFactory(this),
                this._defaultStepActionSchedulerFactory(this)
            });
        }

        protected override async Task<IOperationResult<IMinigameView>> CreateMinigameViewAsync()
        {
            var result = await this._minigameViewBuilder.BuildAsync(this.StopToken);

            // Only a completed result is cached in _view; the builder's result is returned
            // unchanged in every case.
            if (result.IsCompleted)
            {
                this._view = result.Result;
            }

            return result;
        }

        protected override async Task LoadUiConfigAsync()
        {
            // AdventureUiConfig.Default is passed with the theme name, and the config that comes
            // back is stored on the context as its animation config.
            var uiConfig = await this.MinigameViewsFactory.GetUiConfigAsync(this._context.ThemeName, AdventureUiConfig.Default, this.StopToken);
            this._context.SetAnimationConfig(uiConfig);
        }

        protected override async Task ShowMissionMapAsync()
        {
            // The child view context is disposed when the block exits, including on the early
            // return below.
            using (var childContext = this.ViewContext.CreateChild())
            {
                this._view.Dashboard.Missions.ForEach(x => x.DisableMapButton());
                await this._createAndShowDiceMapPopupCommand.ExecuteAsync<IDiceMapPopupView>(childContext, DicePopupShowingBehavior.Default, this.StopToken);

                // If the controller died while the popup was open, the map buttons stay disabled
                // and the view is not touched again.
                if (this.IsControllerDead)
                {
                    return;
                }

                this._view.Dashboard.Missions.ForEach(x => x.EnableMapButton());
            }
        }

        protected override async void OnMinigameShowed()
        {
            base.OnMinigameShowed();

            // Tutorial popups finish before the map buttons are wired and before the goal and
            // meeple appear. The dead check afterwards stops work on a torn-down controller.
            await this.ShowTutorialPopupsAsync();

            if (this.IsControllerDead)
            {
                return;
            }

            this._view.Dashboard.Missions.ForEach(m => m.MapButtonClicked += this.OnMapButtonClicked);

            var tasks = new System.Collections.Generic.List<Task>
            {
                this._view.Goal.ShowAsync(),
                this.ShowMeepleAsync()
            };

            // Side missions animate in only on the first opening, and only those marked active.
            if (this._context.IsFirstOpening)
            {
                tasks.AddRange(this._view.SideMissions.Where(s => s.IsActive).Select(s => s.AppearAsync()));
            }

            // The goal, the meeple and any side mission appearances run concurrently and are
            // awaited together.
            await Task.WhenAll(tasks);
        }

        protected override void OnMinigameHidden()
        {
            base.OnMinigameHidden();

            // The null-conditional chain lets hiding run even when no view or dashboard was ever
            // built.
            this._view?.Dashboard?.Missions?.ForEach(m => m.MapButtonClicked -= this.OnMapButtonClicked);
        }

        /// <summary>
        /// Each map button click runs the same flow: all mission map buttons are disabled until the
        /// popup command completes.
        /// </summary>
        private async void OnMapButtonClicked()
        {
            await this.ShowMissionMapAsync();
        }

        private Task ShowMeepleAsync()
        {
            // The meeple is placed on the context's current tile before its appear animation
            // starts.
            this._view.UpdateMeeplePosition(this._context.CurrentTileIndex);

            return this._view.Meeple.AppearAsync();
        }
    }
}
