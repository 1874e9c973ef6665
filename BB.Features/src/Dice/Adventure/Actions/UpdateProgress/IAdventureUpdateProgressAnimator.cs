/*
 * Declares an internal animator that plays a progress change on the minigame view using a fly item
 * view. Two bools mark whether the change is an increase and whether the mission changed, and the
 * token can cancel the returned task.
 */
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Adventure.Actions.UpdateProgress
{
    internal interface IAdventureUpdateProgressAnimator
    {
        Task AnimateProgressAsync(
            UpdateProgressSkinType skinType,
            IAdventureMinigameView minigameView,
            IAdventureUpdateProgressFlyItemView flyItemView,
            bool isIncrease,
            bool isMissionChanged,
            CancellationToken token);
    }
}
