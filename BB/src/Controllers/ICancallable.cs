namespace BB.Controllers
{
    /// <summary>
    /// Something the back action can cancel; the navigation stack cancels the newest one.
    /// </summary>
    public interface ICancallable
    {
        string NavigationTag { get; }

        CancelResult Cancel();
    }
}
