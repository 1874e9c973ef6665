namespace BB.Controllers
{
    /// <summary>
    /// Lifecycle of a controller: Created, Initialized, Starting, Running, Stopped, Disposed. The
    /// values after Disposed are names other callers test for.
    /// </summary>
    public enum ControllerState
    {
        Created,
        Initialized,
        Starting,
        Running,
        Stopped,
        Disposed,
        Started,
        Disappeared,
        Active,
        STARTING,
        STARTED
    }
}
