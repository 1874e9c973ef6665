/*
 * Runs the introductory blast tutorial as five steps in fixed order: welcome, extra pick, round
 * rewards, event rewards and ready-to-go, each built by the steps factory. On completion it
 * reports a skip to analytics if there was one. It then hides the skip button, shakes the bushes
 * and sends the tutorial impression through the communication service, all at once. The impression
 * call's result, a save-up data model carrying blast info, becomes the controller's result unless
 * the controller has died by then.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Blast.Common.Animations;
using BB.Features.Blast.Common.Communication.Analytics;
using BB.Features.Blast.Common.Communication.Services;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Minigame;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.Blast.Common.Models;
using BB.Features.Blast.Common.Tutorial.Common;
using BB.Features.Blast.Common.Tutorial.Views;
using BB.Features.ErrorHandling;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Tutorial;
using BB.MonosyneExt;
using Core;

namespace BB.Features.Blast.Common.Tutorial
{
  internal class BlastTutorialIntroController : BlastTutorialControllerBase<SaveUpDataModel<BlastInfoModel>>
  {
    /// <summary>
    /// Adds the blast id used by the impression call and the animation config used by the bush
    /// shake to the popup view carried by ParametersBase.
    /// </summary>
    public class Parameters : ParametersBase
    {
      public readonly  int BlastId;
      public readonly BlastMinigameAnimationConfig MinigameAnimationConfig;

      public Parameters(int blastId, IBlastMinigamePopupView popupView, BlastMinigameAnimationConfig minigameAnimationConfig)
        : base(popupView)
      {
        BlastId = blastId;
        MinigameAnimationConfig = minigameAnimationConfig;
      }
    }

    /// <summary>
    /// The base stores this same object only as ParametersBase. This typed copy gives access to
    /// BlastId and MinigameAnimationConfig.
    /// </summary>
    private readonly Parameters _parameters;
    private readonly IBlastCommunicationService _blastCommunicationService;
    private readonly IBlastMinigameAnimator _blastMinigameAnimator;
    private readonly BlastAnalytics _blastAnalytics;

    public BlastTutorialIntroController(Parameters parameters, IBlastViewFactory blastViewFactory,
      IShowErrorPopupCommand showErrorPopupCommand,
      System.Func<IBlastMinigamePopupView, IBlastTutorialView, BlastTutorialConfig, IBlastTutorialStepsFactory>
        blastTutorialStepsFactoryResolver, IBlastCommunicationService blastCommunicationService,
      IBlastMinigameAnimator blastMinigameAnimator, BlastAnalytics blastAnalytics)
      : base(parameters, blastViewFactory, showErrorPopupCommand, blastTutorialStepsFactoryResolver)
    {
      _parameters = parameters;
      _blastCommunicationService = blastCommunicationService;
      _blastMinigameAnimator = blastMinigameAnimator;
      _blastAnalytics = blastAnalytics;
    }

    /// <summary>
    /// The iterator creates steps lazily as it is walked. TutorialStepsFactory must already be set
    /// by PrepareAsync, or the first step fails on a null reference.
    /// </summary>
    protected override IEnumerable<ISaveUpTutorialStep> GetSteps()
    {
      yield return TutorialStepsFactory.CreateWelcomeStep();
      yield return TutorialStepsFactory.CreateExtraPickStep();
      yield return TutorialStepsFactory.CreateRoundRewardsStep();
      yield return TutorialStepsFactory.CreateEventRewardsStep();
      yield return TutorialStepsFactory.CreateReadyToGoStep();
    }

    protected override async Task<IOperationResult<SaveUpDataModel<BlastInfoModel>>> ProcessCompleteAsync(bool wasSkipped)
    {
      if (wasSkipped)
      {
        _blastAnalytics.ReportSkipTutorial();
      }
      
      // All three tasks start before any is awaited, so the button hide, the animation and the
      // network call overlap.
      var hideSkipButtonTask = TutorialView.HideSkipButtonAsync();
      var shakeBushAnimationTask = _blastMinigameAnimator.ShakeBushesAsync(_parameters.PopupView,
        _parameters.MinigameAnimationConfig, StopToken);
      
      var sendTutorialImpressionTask = _blastCommunicationService.SendTutorialImpressionAsync(_parameters.BlastId,
        wasSkipped, ViewContext, StopToken);
      
      await Task.WhenAll(hideSkipButtonTask, shakeBushAnimationTask, sendTutorialImpressionTask);
      // If the controller died while waiting, an empty OperationResult is returned instead of the
      // impression result.
      return IsControllerDead ? new OperationResult<SaveUpDataModel<BlastInfoModel>>() : sendTutorialImpressionTask.Result;
    }
  }
}
