/*
 * Contract for drawing a big win onto a canvas as an image and sharing it.
 */
using BB.Controllers;
using BB.Features.Feed.Model;
using Core;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Slots.Common.Commands
{
    public interface IShareBigWinImageCommand
    {
        Task ExecuteAsync(ControllerBase controller, ContainerNode canvas, long winAmount, BigWinType winType);
    }
}
