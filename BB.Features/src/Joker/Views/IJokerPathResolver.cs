/*
 * Resolves string resource paths: one reward icon per RewardDestination, plus fixed paths for the
 * four popups and the item template.
 */
using BB.Features.Rewards;

namespace BB.Features.Joker.Views
{
    interface IJokerPathResolver
    {
        string GetRewardIconPath(RewardDestination destination);
        string GetConfirmationPopupPath();
        string GetInstructionPopupPath();
        string GetSelectionPopupPath();
        string GetExchangePopupPath();
        string GetItemTemplateViewPath();
    }
}
