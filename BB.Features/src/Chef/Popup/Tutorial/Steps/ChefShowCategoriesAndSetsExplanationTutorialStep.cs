/*
 * Explains menu categories and sets while the menu is highlighted. It shows and hides sub-step 2
 * of the menu explanation overlay, then runs the "categories_n_sets" impression, and the result
 * depends only on the token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
  internal class ChefShowCategoriesAndSetsExplanationTutorialStep : IChefTutorialStep
  {
    /// <summary>
    /// Shares this parent overlay with ChefDishReadyTutorialStep, which uses sub-step 3 of it.
    /// </summary>
    private const ChefTutorialStepId ParentStepId = ChefTutorialStepId.ShowMenuExplanation;
    private const int ShowCategoriesAndSetsExplanationSubStepId = 2;

    private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
    private readonly IChefViewsProvider _viewsProvider;

    public ChefShowCategoriesAndSetsExplanationTutorialStep(IChefTutorialImpressionCommand tutorialImpressionCommand,
      IChefViewsProvider viewsProvider)
    {
      _tutorialImpressionCommand = tutorialImpressionCommand;
      _viewsProvider = viewsProvider;
    }

    public ChefTutorialStepId Id => ChefTutorialStepId.ShowCategoriesAndSetsExplanation;

    public async Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token)
    {
      using (_viewsProvider.Menu.HighlightMenu(context.DedicatedRenderer))
      {
        // The steps are added as animated show, animated hide, then the impression, and all of
        // them sit inside the highlight scope, so the menu stays lit until Run returns.
        await new Flow(token, $"{nameof(ChefShowCategoriesAndSetsExplanationTutorialStep)} Flow")
          .WithTask(() =>
            context.Overlay.ShowStepAnimatedAsync(ParentStepId, ShowCategoriesAndSetsExplanationSubStepId))
          .WithTask(() =>
            context.Overlay.HideStepAnimatedAsync(ParentStepId, ShowCategoriesAndSetsExplanationSubStepId))
          .WithVoid(() =>
            _tutorialImpressionCommand.Execute("categories_n_sets", token))
          .Run();
      }

      // How the flow ended doesn't matter here, because only the token decides between Cancelled
      // and Successful.
      return token.IsCancellationRequested ? ChefTutorialStepResult.CreateCancelled() : ChefTutorialStepResult.CreateSuccessful();
    }
  }
}
