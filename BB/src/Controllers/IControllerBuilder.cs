using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Controllers
{
    /// <summary>
    /// Builds (initializes) a controller whose type the caller does not know.
    /// </summary>
    public interface IControllerBuilder
    {
        ControllerBase BuildBase();

        Task<ControllerBase> BuildBaseAsync();
    }

    /// <summary>
    /// Configures a controller, then initializes it through Build.
    /// </summary>
    public interface IControllerBuilder<T> : IControllerBuilder where T : ControllerBase
    {
        IControllerBuilder<T> Set(Action<T> modifier);

        IControllerBuilder<T> WithCanvas(ContainerNode canvas);

        IControllerBuilder<T> WithContext(IViewContext viewContext);

        T Build();

        Task<T> BuildAsync();
    }
}
