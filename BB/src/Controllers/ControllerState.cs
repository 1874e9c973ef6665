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
        // Other names of the running state (ControllerBase sets Running): the feature popup and action
        // handlers, the room modules, the bundles rack (Started, Active) and the feature processor (STARTED).
        Started = Running,
        Active = Running,
        STARTED = Running,
        // The feature processor's name of Starting.
        STARTING = Starting,
        // The loading monitoring's end of a controller's execution (timed from Started): a run ends
        // when the controller stops (Dispose of a running controller stops it first).
        Disappeared = Stopped
    }
}
