using ApiCommunication.API.Infra.Conveyor;

namespace BB.Features.Zuul
{
    /// <summary>
    /// A step of the conveyor that carries requests through the gateway.
    /// </summary>
    public interface IZuulRequestConveyorStep : IRequestConveyorStep
    {
    }
}
