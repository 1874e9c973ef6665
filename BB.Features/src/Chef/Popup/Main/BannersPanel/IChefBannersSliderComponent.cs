/*
 * Disposable banner slider: CookState is write-only, slides are added as content views, and it can
 * start, stop and expose a frame pulse.
 */
using System;
using BB.Features.Chef.Domain.Models;
using Monosyne;
using BB.Assets;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal interface IChefBannersSliderComponent : IDisposable
    {
        CookStateType CookState { set; }
        IFramePulse FramePulse { get; }
        void AddSlide(IContentView slide);

        void UpdateSpecialCookState(CookStateType cookState);

        void Stop();
        void Start();
    }
}
