/*
 * Waits for the player to press Try Now on the tutorial view, then shows the mode selector unless
 * the controller stopped in the meantime.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Models;
using Core.Utils;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Steps
{
    internal class TryNowStep : ITutorialRackStep
    {
        public async Task ExecuteAsync(TutorialRackContext rackContext)
        {

            // No step is shown before this click, and the handler is removed again through the
            // second delegate.
            await TaskUtils.FromEvent(e => rackContext.TutorialView.TryNowClicked += e,
                e => rackContext.TutorialView.TryNowClicked -= e);
            if (rackContext.Token.IsCancellationRequested) return;

            rackContext.TutorialView.ShowModeSelector();
        }
    }
}
