namespace lornerex.App.UI;

/// <summary>
/// Fluent setup for <see cref="uiReportView"/>, returned from ui.CreateReport.
/// Carries the events you get back from whatever owns the report (printing,
/// export...). <see cref="OnPrint"/> fires when the user taps a Print icon in
/// a header - the app reacts by printing the matching document.
/// </summary>
public class uiReportViewSetup : uiObjectSetupBase<uiReportViewSetup>
{
    private uiReportView view;

    public uiReportViewSetup(uiReportView view)
      : base(view)
    {
        this.view = view;
    }

    /// <summary>
    /// Allows a fluent setup chain to be assigned directly to a uiReportView variable.
    /// </summary>
    public static implicit operator uiReportView(uiReportViewSetup s)
        => s.view;

    /// <summary>user tapped the Print icon of a document - do whatever a print means to the caller</summary>
    public uiReportViewSetup OnPrint(System.Action<uiReportView> handler)
    {
        // Handlers are added to the event, so calling this more than once registers each of them.
        view.OnPrint += handler;
        return this;
    }
}
