namespace BB.Controllers
{
    /// <summary>
    /// Told of each state a controller enters.
    /// </summary>
    public interface IControllerStateObserver
    {
        void StateChanged(ControllerBase controller, ControllerState state);
    }
}
