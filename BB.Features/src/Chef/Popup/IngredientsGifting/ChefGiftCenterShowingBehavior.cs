/*
 * Gift center showing behavior whose hide step hides the view at once and returns an already
 * completed task, so an awaiting caller continues immediately.
 */
using System.Threading.Tasks;
using BB.Features.GiftCenter.Views;

namespace BB.Features.Chef.Popup.IngredientsGifting
{
    internal class ChefGiftCenterShowingBehavior : GiftCenterShowingBehavior
    {
        public ChefGiftCenterShowingBehavior(IGiftCenterView giftCenterView) : base(giftCenterView)
        {
        }

        protected override Task HideAsync()
        {
            GiftCenterView.Hide();
            return Task.CompletedTask;
        }
    }
}
