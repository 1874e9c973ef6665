/*
 * Shows the newbie finishing overlay step, then runs the "finished" impression in a child view
 * context and, if that wasn't cancelled, asks for the feature area mission tooltip. A cancelled
 * token during the overlay gives Cancelled, while a cancelled impression gives Failed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
  internal class ChefShowAllSetPopupNewbieTutorialStep : IChefTutorialStep
  {
    private readonly NavigationStack _navigationStack;
    private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
    private readonly ChefEventAggregator _eventAggregator;

    public ChefShowAllSetPopupNewbieTutorialStep(NavigationStack navigationStack,
      IChefTutorialImpressionCommand tutorialImpressionCommand, ChefEventAggregator eventAggregator)
    {
      _navigationStack = navigationStack;
      _tutorialImpressionCommand = tutorialImpressionCommand;
      _eventAggregator = eventAggregator;
    }

    public ChefTutorialStepId Id => ChefTutorialStepId.ShowFinishPopupNewbie;

    public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
    {
      await context.Overlay.ShowStepAsync(Id, _navigationStack, token);

      if (token.IsCancellationRequested) return ChefTutorialStepResult.CreateCancelled();

      // The child context lives only for the impression and the tooltip request, and it is
      // disposed on both the failed return and the successful return.
      var childViewContext = context.ViewContext.CreateChild();
      using (childViewContext)
      {
        var result =
          await _tutorialImpressionCommand.ExecuteAsync("finished",
            childViewContext, token);

        if (result.IsCancelled)
        {
          return ChefTutorialStepResult.CreateFailed("Finish tutorial impression failed");
        }

        // Raised only after the impression finished without being cancelled.
        _eventAggregator.ShowFeatureAreaMissionTooltipRequested.Raise();

        return ChefTutorialStepResult.CreateSuccessful();
      }
    }
  }
}
