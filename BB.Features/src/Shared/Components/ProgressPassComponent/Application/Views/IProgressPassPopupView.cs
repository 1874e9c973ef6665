/*
 * A popup view with a Unit result, so it yields no value, that exposes the progress-pass component
 * and a countdown timer component.
 */
using BB.Assets;
using BB.Features.Shared.Components.ProgressPassComponent.UI;
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Views
{
    internal interface IProgressPassPopupView : IContentViewWithResult<Unit>, IPopupViewBase
    {
        IProgressPassComponent ProgressPassComponent { get; }
        ITimerCountdownComponent TimerComponent { get; }
    }
}
