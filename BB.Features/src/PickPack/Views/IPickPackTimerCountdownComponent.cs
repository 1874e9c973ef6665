/*
 * Extends the shared countdown timer with hiding, either animated or instant.
 */
using BB.Features.Views.Components;

namespace BB.Features.PickPack.Views
{
    internal interface IPickPackTimerCountdownComponent : ITimerCountdownComponent
    {
        void Hide(bool withAnimation);
    }
}
