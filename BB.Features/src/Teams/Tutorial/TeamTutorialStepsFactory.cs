/*
 * Builds the team tutorial as one composite step holding seven nested steps, listed in this order:
 * the team rules popup, a reward tooltip bounce, a scroll to the bottom of the map, three rule
 * tooltips, and a welcome message. The context's game-cycle and admin flags decide which tooltips
 * and which final action apply. Each step reads the screen through ITeamTutorialStepsContext and
 * checks its StopToken. Rule tooltips are loaded as resources, shown under an invisible overlay,
 * and disposed once they are dismissed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.MainTeamScreen.Rules;
using BB.Features.Teams.Tutorial.Views;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using static BB.Features.Tutorial.Steps.TutorialStepId;

namespace BB.Features.Teams.Tutorial
{
  [UsedImplicitly]
  public class TeamTutorialStepsFactory : AbstractTutorialStepsFactory<ITeamTutorialStepsContext>
  {
    /// <summary>
    /// Durations passed to MonosyneTimer.WaitSafeAsync: the pause before the reward tooltip
    /// appears, the time allowed for the scroll, and how long the reward tooltip stays up.
    /// </summary>
    private const int AppearanceDelay = 1000;
    private const int ScrollDurations = 1200;
    private const int RewardTooltipShowDurations = 2000;
    private readonly ICreateResourceCommand _createResourceCommand;
    private readonly ITeamTutorialPathResolver _pathResolver;
    private readonly ITeamsEventDispatcher _teamsEventDispatcher;
    private readonly IOverlayFactory _overlayFactory;
    private readonly IShowTeamRulesPopupCommand _showTeamRulesPopupCommand;

    public TeamTutorialStepsFactory(
      ITutorialStepsRepository repository,
      ICreateResourceCommand createResourceCommand,
      ITeamTutorialPathResolver pathResolver,
      ITeamsEventDispatcher teamsEventDispatcher,
      IOverlayFactory overlayFactory,
      IShowTeamRulesPopupCommand showTeamRulesPopupCommand)
      : base(repository)
    {
      _createResourceCommand = createResourceCommand;
      _pathResolver = pathResolver;
      _teamsEventDispatcher = teamsEventDispatcher;
      _overlayFactory = overlayFactory;
      _showTeamRulesPopupCommand = showTeamRulesPopupCommand;
    }

    /// <summary>
    /// Returns a single factory. The composite is tagged CreatedTeamTutorialCompleted, while every
    /// child step uses the NestedStep id.
    /// </summary>
    protected override Func<ITutorialStep<ITeamTutorialStepsContext>>[] GetSteps()
    {
      return new Func<ITutorialStep<ITeamTutorialStepsContext>>[]
      {
        () => new CompositeStep<ITeamTutorialStepsContext>(CreatedTeamTutorialCompleted,
          CreateTeamRulesStep(),
          CreateRewardTooltipStep(),
          CreateScrollDownStep(),
          CreateTeamTrophiesTooltipStep(),
          CreateSharedGoalTooltipStep(),
          CreateTeamAdminTooltipStep(),
          CreateRegularMemberRuleStep())
      };
    }

    /// <summary>
    /// Each Create*Step method returns a delegate, so a fresh step object is made every time the
    /// composite is built.
    /// </summary>
    private static Func<ITutorialStep<ITeamTutorialStepsContext>> CreateRewardTooltipStep()
    {
      return () => new ActionTutorialStep<ITeamTutorialStepsContext>(
        NestedStep,
        ShowRewardTooltipStepAsync);
    }

    /// <summary>
    /// After the appearance delay it takes the "reward_tooltip" with the smallest world Y; with
    /// tooltips at Y 300 and 120, it picks the one at 120. The step ends quietly if none exist or
    /// if the stop token fires after any await, which skips the remaining animations.
    /// </summary>
    private static async Task ShowRewardTooltipStepAsync(ITeamTutorialStepsContext context)
    {
      await MonosyneTimer.WaitSafeAsync(AppearanceDelay, context.View.GetFramePulse(), context.StopToken);

      if (context.StopToken.IsCancellationRequested) return;

      var tooltips = context.View.FindAllById<ControlNode>("reward_tooltip");
      if (!tooltips.Any()) return;

      var tooltip = tooltips.MinBy(x => x.TransformModel.WorldTransform.Position.Y);
      await tooltip.ToStateAsync("bounce_in_top");

      if (context.StopToken.IsCancellationRequested) return;

      await MonosyneTimer.WaitSafeAsync(RewardTooltipShowDurations, context.View.GetFramePulse(), context.StopToken);

      if (context.StopToken.IsCancellationRequested) return;

      await tooltip.ToStateAsync("bounce_out_top");
    }

    private Func<ITutorialStep<ITeamTutorialStepsContext>> CreateTeamRulesStep()
    {
      return () => new ActionTutorialStep<ITeamTutorialStepsContext>(
        NestedStep,
        ShowTeamRulesStepAsync);
    }

    /// <summary>
    /// The child view context exists only for the rules popup and is disposed when the command
    /// finishes or throws.
    /// </summary>
    private async Task ShowTeamRulesStepAsync(ITeamTutorialStepsContext context)
    {
      using var childContext = context.ViewContext.CreateChild();
      await _showTeamRulesPopupCommand.ExecuteAsync(childContext, context.StopToken);
    }

    private Func<ITutorialStep<ITeamTutorialStepsContext>> CreateTeamTrophiesTooltipStep()
    {
      // When no game cycle is active the step completes at once; otherwise the trophies position
      // is read from the context when the step runs.
      return () => new ActionTutorialStep<ITeamTutorialStepsContext>(
        NestedStep,
        context => !context.IsGameCycleActive
          ? Task.CompletedTask
          : ShowTooltipAsync<ITeamRuleTooltip>(
            _pathResolver.ResolveTeamTrophiesRuleTooltipPath(),
            context.TrophiesRulePosition,
            context.View,
            context.ViewContext));
    }

    private Func<ITutorialStep<ITeamTutorialStepsContext>> CreateSharedGoalTooltipStep()
    {
      // Also gated on an active game cycle; the position comes from the team popup's shared-goal
      // rule at run time.
      return () => new ActionTutorialStep<ITeamTutorialStepsContext>(
        NestedStep,
        context => !context.IsGameCycleActive
          ? Task.CompletedTask
          : ShowTooltipAsync<ITeamRuleTooltip>(
            _pathResolver.ResolveSharedGoalRuleTooltipPath(),
            context.TeamPopup.SharedGoalRulePosition,
            context.View,
            context.ViewContext));
    }

    private Func<ITutorialStep<ITeamTutorialStepsContext>> CreateTeamAdminTooltipStep()
    {
      // Only admins see this tooltip; for everyone else the step completes immediately.
      return () => new ActionTutorialStep<ITeamTutorialStepsContext>(
        NestedStep,
        context => !context.IsAdmin
          ? Task.CompletedTask
          : ShowTooltipAsync<ITeamRuleTooltip>(
            _pathResolver.ResolveTeamAdminRuleTooltipPath(),
            context.AdminRulePosition,
            context.View,
            context.ViewContext));
    }

    private static Func<ITutorialStep<ITeamTutorialStepsContext>> CreateScrollDownStep()
    {
      return () => new ActionTutorialStep<ITeamTutorialStepsContext>(
        NestedStep,
        ScrollDownStepAsync);
    }

    /// <summary>
    /// Scrolls the map area to its bottom, keeping X at the area's bounding-rect X. For example,
    /// content 2000 high with an 800 viewport gives a target Y of 2000 - 800 - 1 = 1199. The step
    /// then waits ScrollDurations before it completes.
    /// </summary>
    private static Task ScrollDownStepAsync(ITeamTutorialStepsContext context)
    {
      var scroll = context.TeamPopup.MapScrollArea;
      var offset = scroll.BoundingRect.X;
      scroll.ScrollTo(new Vector2D(offset,
        scroll.ContentSize.Height - scroll.ViewportSize.Height - 1));

      return MonosyneTimer.WaitSafeAsync(ScrollDurations, context.View.GetFramePulse(), context.StopToken);
    }

    /// <summary>
    /// Non-admins get a welcome-message event here, while admins already had the admin tooltip in
    /// the previous step.
    /// </summary>
    private Func<ITutorialStep<ITeamTutorialStepsContext>> CreateRegularMemberRuleStep()
    {
      return () => new ActionTutorialStep<ITeamTutorialStepsContext>(
        NestedStep,
        context =>
        {
          if (!context.IsAdmin)
          {
            _teamsEventDispatcher.DispatchShowWelcomeMessage();
          }

          return Task.CompletedTask;
        });
    }

    /// <summary>
    /// If the tooltip load does not complete, nothing is shown. The invisible overlay stays up
    /// while ShowAndWaitAsync runs, and the using declarations release in reverse order, so the
    /// overlay goes before the view is disposed.
    /// </summary>
    private async Task ShowTooltipAsync<TView>(
      string path,
      Vector2D position,
      ContainerNode node,
      IViewContext viewContext)
      where TView : ITeamRuleTooltip
    {
      var createViewResult = await CreateTooltipAsync<TView>(path);
      if (!createViewResult.IsCompleted) return;

      using var view = createViewResult.Result;
      using var _ = _overlayFactory.Show(viewContext, OverlaySettings.InvisibleOverlay);

      await view.ShowAndWaitAsync(node, position);
    }

    /// <summary>
    /// A cancelled load yields an empty result. If the token is cancelled after the load finished,
    /// the loaded view is disposed and an empty result is returned, so the caller never gets it.
    /// </summary>
    private async Task<OperationResult<TView>> CreateTooltipAsync<TView>(
      string viewPath,
      CancellationToken token = default) where TView : IContentView
    {
      var result = await _createResourceCommand.ExecuteAsync<TView>(viewPath,
        DownloadSettings.Default, token);

      if (result.IsCancelled)
      {
        return new OperationResult<TView>();
      }

      if (token.IsCancellationRequested)
      {
        result.Result.Dispose();
        return new OperationResult<TView>();
      }

      return result;
    }
  }
}
