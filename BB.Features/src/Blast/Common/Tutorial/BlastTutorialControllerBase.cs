/*
 * Supplies the shared setup for blast tutorial controllers on top of the save-up tutorial base. It
 * creates the tutorial view through the view factory. In PrepareAsync it loads the tutorial config
 * and then builds the steps factory from the popup view, the tutorial view and that config.
 * Subclasses read TutorialStepsFactory when they yield their steps, so the property stays null
 * until PrepareAsync has run to its end.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.Blast.Common.Tutorial.Common;
using BB.Features.Blast.Common.Tutorial.Views;
using BB.Features.ErrorHandling;
using BB.Features.SaveUpGame.Tutorial;
using Core;

namespace BB.Features.Blast.Common.Tutorial
{
  internal abstract class BlastTutorialControllerBase<TResult>
    : SaveUpTutorialControllerBase<IBlastTutorialView, TResult>
  {
    /// <summary>
    /// Subclasses extend this class to carry their own inputs. The popup view held here goes to the
    /// steps factory resolver.
    /// </summary>
    public abstract class ParametersBase
    {
      public readonly IBlastMinigamePopupView PopupView;

      protected ParametersBase(IBlastMinigamePopupView popupView)
      {
        PopupView = popupView;
      }
    }

    private readonly ParametersBase _parameters;
    private readonly IBlastViewFactory _blastViewFactory;
    private readonly IShowErrorPopupCommand _showErrorPopupCommand;
    private readonly System.Func<IBlastMinigamePopupView, IBlastTutorialView, BlastTutorialConfig,
      IBlastTutorialStepsFactory> _blastTutorialStepsFactoryResolver;

    protected BlastTutorialControllerBase(ParametersBase parameters, IBlastViewFactory blastViewFactory,
      IShowErrorPopupCommand showErrorPopupCommand,
      System.Func<IBlastMinigamePopupView, IBlastTutorialView, BlastTutorialConfig, 
        IBlastTutorialStepsFactory> blastTutorialStepsFactoryResolver)
    {
      _parameters = parameters;
      _blastViewFactory = blastViewFactory;
      _showErrorPopupCommand = showErrorPopupCommand;
      _blastTutorialStepsFactoryResolver = blastTutorialStepsFactoryResolver;
    }

    protected IBlastTutorialStepsFactory TutorialStepsFactory { get; private set; }

    protected sealed override async Task<IOperationResult<IBlastTutorialView>> CreateTutorialViewAsync()
    {
      var createOperation = await _blastViewFactory.CreateTutorialViewAsync(StopToken);
      // A cancelled creation shows error popup 101003, but the cancelled operation is still
      // returned to the caller.
      if (createOperation.IsCancelled)
      {
        await _showErrorPopupCommand.ExecuteAsync(101003, ViewContext, StopToken);
      }

      return createOperation;
    }

    protected sealed override async Task PrepareAsync()
    {
      var tutorialConfig = await _blastViewFactory.GetTutorialConfigAsync(StopToken);
      // If the controller died during the config load, this returns early and TutorialStepsFactory
      // stays unset.
      if (IsControllerDead)
      {
        return;
      }
      
      TutorialStepsFactory =_blastTutorialStepsFactoryResolver(_parameters.PopupView, TutorialView, tutorialConfig);
    }

    protected override void ClearTutorialView()
    {
      
    }
  }
}
