/*
 * Shows a view of type TView, which must be a content view completing with Unit, for a controller.
 * The second overload also takes an explicit view path.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Bingo.Room.Modules.Features.Announcer
{
    internal interface IShowAnnouncerCommand
    {
        Task ExecuteAsync<TView>(ControllerBase controller) where TView : IContentViewWithResult<Unit>;
        Task ExecuteAsync<TView>(ControllerBase controller, string viewPath) where TView : IContentViewWithResult<Unit>;
    }
}
