/*
 * Age gate error popup with a Unit result; its setters return the popup itself, so calls can be
 * chained.
 */
using BB.Assets;

namespace BB.Features.AgeGate.View
{
    public interface IAgeGateErrorPopup : IContentViewWithResult<Monosyne.Unit>
    {
        IAgeGateErrorPopup WithMessage(string text);
        IAgeGateErrorPopup WithButtonText(string text);
    }
}
