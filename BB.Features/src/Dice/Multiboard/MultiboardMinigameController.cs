/*
 * Runs the multiboard dice minigame on top of the shared controller base. At initialization it
 * builds a composite step scheduler, then builds the view through the multiboard builder and keeps
 * it, and loads the theme's UI config into the context. When the minigame is shown it plays the
 * tutorial popups, shows the meeple and, on first opening only, the active side missions. The
 * dashboard's map button opens the dice map popup; its handler is attached on show and detached on
 * hide. _view is set only when the builder completes, and both the show and hide handlers
 * dereference it.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Animators;
using BB.Features.Dice.Common.Commands;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Scheduling;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Analytics;
using BB.Features.Dice.Communication.Api;
using BB.Features.Dice.Controllers;
using BB.Features.Dice.Multiboard.Builders;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Views;
using BB.Features.FeaturedSystem.Triggering;
using Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Dice.Multiboard
{
  internal class MultiboardMinigameController : DiceMinigameControllerBase
  {
    private readonly Func<DiceMinigameControllerBase, DefaultStepActionScheduler> _defaultStepActionSchedulerFactory;
    private readonly Func<DiceMinigameControllerBase, SideMissionsStepActionScheduler> _sideMissionsStepActionSchedulerFactory;
    private readonly ICreateAndShowDiceMapPopupCommand _createAndShowDiceMapPopupCommand;
    private readonly IMultiboardMinigameViewBuilder _minigameViewBuilder;
    private readonly IMultiboardMinigameContext _context;
    private IMultiboardMinigameView _view;


    public MultiboardMinigameController(IBoostsManager boostsManager,
      IDiceMinigameViewsFactory minigameViewsFactory, IDiceRollAnimator diceRollAnimator, IShowPopupCommand showPopupCommand, 
      IMultiboardMinigameContext context, IDiceCommunicationService communicationService,
      IMultiboardMinigameViewBuilder minigameViewBuilder, Func<DiceMinigameControllerBase, SideMissionsStepActionScheduler> sideMissionsStepActionSchedulerFactory, Func<DiceMinigameControllerBase, DefaultStepActionScheduler> defaultStepActionSchedulerFactory,
      DiceEventAggregator diceEventAggregator, IDicePathResolver dicePathResolver, IDiceDispatcher diceDispatcher, IFeaturedTriggeringSystem featuredTriggeringSystem, IDiceAssetsLoader assetsLoader,
      IOverlayFactory overlayFactory, ICreateAndShowDiceMapPopupCommand createAndShowDiceMapPopupCommand, DiceAnalytics diceAnalytics) :
      base(boostsManager, dicePathResolver, minigameViewsFactory, diceRollAnimator, diceEventAggregator, communicationService, showPopupCommand, context, context, diceDispatcher, featuredTriggeringSystem, assetsLoader, overlayFactory, diceAnalytics)
    {
      _context = context;
      _minigameViewBuilder = minigameViewBuilder;
      _createAndShowDiceMapPopupCommand = createAndShowDiceMapPopupCommand;
      _sideMissionsStepActionSchedulerFactory = sideMissionsStepActionSchedulerFactory;
      _defaultStepActionSchedulerFactory = defaultStepActionSchedulerFactory;
    }

    protected override void OnInitialize()
    {
      // Schedulers are given to the composite in list order, side missions before the default one.
      // Each factory receives this controller.
      StepActionScheduler = new CompositeStepActionScheduler(new List<IDiceStepActionScheduler>()
      {
        _sideMissionsStepActionSchedulerFactory.Invoke(this),
        _defaultStepActionSchedulerFactory.Invoke(this),
      });
    }

    protected override async Task<IOperationResult<IMinigameView>> CreateMinigameViewAsync()
    {
      // StopToken ties the build to the controller's lifetime. If the result is not completed,
      // _view stays unset and the result goes back to the caller unchanged.
      var viewResult = await _minigameViewBuilder.BuildAsync(StopToken);
      if (viewResult.IsCompleted)
      {
        _view = viewResult.Result;
      }

      return viewResult;
    }

    protected override async Task LoadUiConfigAsync()
    {
      // MultiboardUiConfig.Default is handed to the factory as the fallback along with the theme
      // name. Whatever config comes back is stored on the context as the animation config.
      var uiConfig = await MinigameViewsFactory.GetUiConfigAsync<MultiboardUiConfig>(_context.ThemeName,
        MultiboardUiConfig.Default, StopToken);
      _context.SetAnimationConfig(uiConfig);
    }

    /// <summary>
    /// This is async void, so no caller awaits it and exceptions after the first await are not
    /// observed by the base. The base handling runs before the tutorial popups.
    /// </summary>
    protected override async void OnMinigameShowed()
    {
      base.OnMinigameShowed();
      await ShowTutorialPopupsAsync();
      // The controller can be torn down while the tutorial popups are up. Returning here keeps a
      // dead view from getting a subscription or animations.
      if (IsControllerDead)
      {
        return;
      }
      
      // The map handler is attached only after the tutorials end, so it is not active while they
      // show. OnMinigameHidden removes it.
      _view.Dashboard.MapButtonClicked += OnMissionMapClicked;
      var tasks = new List<Task>();
      tasks.Add(ShowMeepleAsync());
      if (_context.IsFirstOpening)
      {
        // Only on first opening do the active side missions play their appear animation, running
        // in parallel with the meeple's.
        tasks.AddRange(_view.SideMissions.Where(s => s.IsActive).Select(s => s.AppearAsync()));
      }

      await Task.WhenAll(tasks);
    }

    protected override void OnMinigameHidden()
    {
      base.OnMinigameHidden();
      // This removes the handler added in OnMinigameShowed. If hiding happens before that
      // subscription, removing a handler that was never added does nothing for a C# event.
      _view.Dashboard.MapButtonClicked -= OnMissionMapClicked;
    }

    private async void OnMissionMapClicked()
    {
      // Bridges the parameterless button event to the async popup flow.
      await ShowMissionMapAsync();
    }

    protected override async Task ShowMissionMapAsync()
    {
      // The usings unwind inside out, so the map button block is released first and the child
      // context is disposed after it. Both stay held until the popup command's task ends.
      using (var childContext = ViewContext.CreateChild())
      {
        using (_view.Dashboard.BlockMapButton())
        {
          await _createAndShowDiceMapPopupCommand.ExecuteAsync<IDiceMapPopupView>(childContext, DicePopupShowingBehavior.Default, StopToken);
        }
      }
    }

    private Task ShowMeepleAsync()
    {
      // The position is set from the context's current tile before the appear animation starts.
      _view.UpdateMeeplePosition(_context.CurrentTileIndex);
      return _view.Meeple.AppearAsync();
    }
  }
}
