/*
 * Adds an extra-roll highlight around the shared extra-roll animation. It is shown before the base
 * start animation begins and hidden after the base stop animation ends.
 */
using BB.Features.Dice.Common.Actions.ExtraRoll;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.SnakesAndLadders.Actions.ExtraRoll
{
  internal class SnakesAndLaddersExtraRollAnimator : ExtraRollAnimator{

    public SnakesAndLaddersExtraRollAnimator(IDiceMinigameDataFacade facade) : base(facade)
    {
    }

    public override Task StartExtraRollAnimationAsync(IMinigameView view, IThrowingExtraDiceView throwingDiceView, int rollResult, int currentTileIndex, CancellationToken token)
    {
      view.ShowExtraRollHighlight();
      return base.StartExtraRollAnimationAsync(view, throwingDiceView, rollResult, currentTileIndex, token);
    }

    public override async Task StopExtraRollAnimationAsync(IMinigameView view, CancellationToken token)
    {
      await base.StopExtraRollAnimationAsync(view, token);
      // If stopping was cancelled, the highlight stays visible.
      if (token.IsCancellationRequested)
      {
        return;
      }
      view.HideExtraRollHighlight();
    }
  }
}
