/*
 * Completion popup for a cook-off challenge round. It adds a setter for the restaurant completed
 * model.
 */
using BB.Features.Chef.Popup.Main.CookingFlow.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted;

namespace BB.Features.Chef.Popup.Main.CookingFlow.CookOffChallenge.RoundCompleted
{
    internal interface IChefRoundCompletedPopup : IChefCompletionPopup
    {
        void SetModel(RestaurantCompletedModel model);
    }
}
