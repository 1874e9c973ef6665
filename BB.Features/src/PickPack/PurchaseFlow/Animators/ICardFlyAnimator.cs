/*
 * Returns, without running it, the AbstractAction for one card's fly animation. The action is
 * built from the card model, the minigame view and that card's animation component.
 */
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Packs;
using Monosyne.Actions;

namespace BB.Features.PickPack.PurchaseFlow.Animators
{
    internal interface ICardFlyAnimator
    {
        AbstractAction GetAnimationAction(CardModelBase cardModel, IMinigameView minigameView, ICardViewAnimationComponent cardViewAnimationComponent);
    }
}
