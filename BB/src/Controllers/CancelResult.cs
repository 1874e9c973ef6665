namespace BB.Controllers
{
    /// <summary>
    /// What a cancellable did with a back action. Exit means it did not handle it.
    /// </summary>
    public enum CancelResult
    {
        None,
        Back,
        Exit,
        Canceled,
        Cancelled,
        Handled,
        Prevented,
        Consumed,
        CannotCancel,
        BackButtonProcessedByView,
        UserFocus,
        UserCancelled,
        True,
        Success,
        Skipped,
        Processed,
        Pass,
        Ignored,
        IgnoreCancel,
        HasCanceled,
        ClosedWhileAnimation,
        CancelSecond,
        CancelNavigation,
        Cancel,
        CallAnyway,
        Block,
        Async,
        AcceptedCannotRevert
    }
}
