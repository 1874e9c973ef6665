/*
 * Piggy data view that exposes Play and reports its flight duration as a float.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    public interface IPiggyFlyingRewardView : IPiggyDataContentView
    {
        float FlightDuration { get; }

        void Play();
    }
}
