/*
 * Staggers the reveal of the arena's currently visible postcards. Every postcard is hidden at
 * once, and then each one is shown after a delay of its index times PostcardShowingDelayMs. All of
 * these sequences run in parallel on the game's frame pulse, and the returned task follows that
 * parallel action under the given token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Facelift.SlotsArena.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;

namespace BB.Features.Facelift.SlotsArena.Common
{
    public class SlotsArenaAnimator : ISlotsArenaAnimator
    {
        public Task ShowStartingPostcardsAnimationAsync(ISlotsArenaView slotsArenaView, CancellationToken token)
        {
            var postcardViews = slotsArenaView.GetVisibleViews();
            var count = postcardViews.Count;
            var actionList = new List<AbstractAction>(count);
            
            for (var i = 0; i < count; i++)
            {
                var view = postcardViews[i];
                // Hiding happens synchronously, before the animation starts, so no postcard is
                // visible ahead of its turn.
                view.HidePostcard();
                
                // Example: with a 100 ms delay, view 0 shows immediately, view 1 at 100 ms and
                // view 2 at 200 ms.
                var actionItem = new Sequence(
                    new EmptyIntervalAction(slotsArenaView.PostcardShowingDelayMs * i),
                    new FuncIntervalAction(() => view.ShowPostcard(), true));
                
                actionList.Add(actionItem);
            }
            
            var frame = slotsArenaView.Content.Game.FramePulse;
            
            return new Parallel(actionList).StartActionAsync(frame, token);
        }
    }
}
