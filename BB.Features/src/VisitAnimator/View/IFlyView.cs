/*
 * Content view that can be ordered, placed at a start node, and animated moving in, flying between
 * nodes, and moving out.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.VisitAnimator.View
{
    public interface IFlyView : IContentView
    {
        void Setup(int flyOrder);
        void SetPosition(AbstractNode flyFrom);
        Task MoveInAsync();
        Task FlyAsync(AbstractNode flyTo, AbstractNode flyFrom);
        Task MoveOutAsync();
    }
}
