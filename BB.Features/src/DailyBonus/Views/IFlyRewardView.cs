/*
 * A fly reward view that plays its flight and reports the flight's duration.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.DailyBonus.Views
{
    public interface IFlyRewardView : IContentView, IDisposableOwner
    {
        float FlyDuration { get; }
        void Play();
    }
}
