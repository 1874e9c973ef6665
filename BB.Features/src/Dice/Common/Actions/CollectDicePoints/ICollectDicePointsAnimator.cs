/*
 * Declares an internal animator that synchronously returns one Monosyne action for collecting dice
 * points. It builds that action from a fly reward view, the minigame view, the data facade and the
 * step's action model, and a bool controls the highlight.
 */
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;
using Monosyne.Actions;

namespace BB.Features.Dice.Common.Actions.CollectDicePoints
{
    internal interface ICollectDicePointsAnimator
    {
        AbstractAction GetCollectDicePointsAction(
            IFlyAnimRewardView rewardEffectView,
            IMinigameView minigameView,
            IDiceMinigameDataFacade dataFacade,
            CollectPointsStepActionModel actionModel,
            bool withHighlight);
    }
}
