/*
 * Contract for the big win wheels particle effect view, with show and hide calls and an integer
 * duration.
 */
using BB.Assets;
using BB.Slots.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.BigWinWheels.Views
{
    public interface IBigWinWheelsParticlesView : ISlotCityView, IContentView
    {
        int Duration { get; }

        void Show();
        void Hide();
    }
}
