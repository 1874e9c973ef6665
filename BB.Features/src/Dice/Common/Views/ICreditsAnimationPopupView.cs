/*
 * Declares a credits popup that has a unit result and can be cancelled. It exposes the credits
 * amount text node and a call to show the increase text.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    public interface ICreditsAnimationPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        AbstractTextRendererNode CreditsAmountTextNode { get; }

        void ShowIncreaseCreditsText();
    }
}
