/*
 * The ways a garden rules popup can close. This is the result type of IChefGardenRulesPopup.
 */
namespace BB.Features.Chef.Popup.Garden.Rules.Common
{
    public enum ChefGardenRulesPopupCloseResult
    {
        ConfirmButtonClicked,
        BackButtonClicked,
        CloseButtonClicked,
    }
}
