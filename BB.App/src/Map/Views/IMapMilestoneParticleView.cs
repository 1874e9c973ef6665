/*
 * Particle view placed through a set-only Position, which shines asynchronously and reports the
 * shine length in milliseconds.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.App.Map.Views
{
    public interface IMapMilestoneParticleView : IContentView
    {
        Vector2D Position { set; }
        float ShineDurationInMilliseconds { get; }
        Task ShineAsync(CancellationToken token);
    }
}
