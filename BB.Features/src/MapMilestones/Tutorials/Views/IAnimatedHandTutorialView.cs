/*
 * Animated hand tutorial view whose ShowAsync can be awaited and cancelled.
 */
namespace BB.Features.MapMilestones.Tutorials.Views
{
    using BB.Assets;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IAnimatedHandTutorialView : IContentView
    {
        Task ShowAsync(CancellationToken cancellationToken);
    }
}
