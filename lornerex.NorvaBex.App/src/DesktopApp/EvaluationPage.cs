namespace DesktopApp;

using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;
using lornerex.NorvaBex.App.Framework;

/// <summary>
/// The evaluation of one driver: imported from an evaluation file (evaluated again by the server) or loaded from the
/// server, its messages as cards (a message can get a document), exported to a file.
/// </summary>
internal partial class EvaluationPage
{
    private static readonly bbLoc locTitle = new(nameof(locTitle), nameof(locTitle), bbLocalizationPriority.Normal);
    private static readonly bbLoc locImport = new(nameof(locImport), nameof(locImport), bbLocalizationPriority.Normal);
    private static readonly bbLoc locLoad = new(nameof(locLoad), nameof(locLoad), bbLocalizationPriority.Normal);
    private static readonly bbLoc locExport = new(nameof(locExport), nameof(locExport), bbLocalizationPriority.Normal);
    private static readonly bbLoc locPassword = new(nameof(locPassword), nameof(locPassword), bbLocalizationPriority.Normal);
    private static readonly bbLoc locLoading = new(nameof(locLoading), nameof(locLoading), bbLocalizationPriority.Normal);
    private static readonly bbLoc locExported = new(nameof(locExported), nameof(locExported), bbLocalizationPriority.Normal);

    private const string ImportPickerKey = nameof(ImportPickerKey);
    private const string ExportPickerKey = nameof(ExportPickerKey);

    private DriverEvaluationExport? evaluationExport;
    private string? fileName;
    private (DateTime, DateTime)? viewRange;
    private bool imported;
    private string? driverIdentity;
    private Driver? driver;
    private bool forceReevaluation;

    private readonly uiObject messages;

    public EvaluationPage(string? id = null, uiStyle? style = null) : base(id, style)
    {
        Title(locTitle.GetText());
        messages = Add<uiObject>(o => o.Setup.Layout_Dock_Fill().Size_Fit().Spacing("0.25h"));
    }

    public override void BuildToolPanel(uiObject panel)
    {
        panel.Add<uiButton>(b => b.Setup.Layout_Flow(null, null, false, false).Caption(locImport).OnClick(async _ => await Import()));
        panel.Add<uiButton>(b => b.Setup.Layout_Flow(null, null, false, false).Caption(locLoad).OnClick(b => Make(b, null)));
        panel.Add<uiButton>(b => b.Setup.Layout_Flow(null, null, false, false).Caption(locExport).OnClick(b => Export_Dwg(b, null)));
    }

    private API_WELMERIO_INTERFACE? Client() => GetDriverClient();

    private string SessionToken() => GetAccessToken();

    private MainPage? Reporter() => GetMainPage();

    /// <summary>The imported evaluation, evaluated again by the server (or as stored when there is no server).</summary>
    private async Task Read()
    {
        if (evaluationExport == null) return;
        if (Client() != null)
        {
            var response = await Client().DriverEvaluateCustom(new API_DriverEvaluateCustom_Request { Token = SessionToken(), Export = evaluationExport });
            if (response.Driver != null)
            {
                await Make(response.Driver);
                return;
            }
        }
        await Make(evaluationExport.Driver);
    }

    /// <summary>Shows <paramref name="loaded"/>: later loads and documents go to this driver.</summary>
    private Task Make(Driver loaded)
    {
        driver = loaded;
        driverIdentity = loaded.Identity;
        UpdateView();
        return Task.CompletedTask;
    }

    /// <summary>The messages of the driver's evaluation within the view range, as cards.</summary>
    private void UpdateView()
    {
        Title(imported && fileName != null ? fileName : locTitle.GetText());
        messages.Clear();
        if (driver == null) return;
        foreach (Message message in VisibleMessages(driver, viewRange))
            uiMessageCard.Add(messages, message, new MessageCardActions { CreateDocument = Make });
        Invalidate_Layout();
    }

    /// <summary>
    /// The messages of every regulation evaluation; with a view range, those that overlap it (as the driver detail
    /// view's date filter: both ends exclusive, a missing begin or end never excludes).
    /// </summary>
    internal static IEnumerable<Message> VisibleMessages(Driver driver, (DateTime Begin, DateTime End)? range)
        => (driver.Evaluation?.RegulationEvaluations ?? new List<DriverRegulationEvaluation>())
            .SelectMany(e => e.Messages)
            .Where(m => range == null
                || ((m.TimeEnd == DateTime.MinValue || m.TimeEnd > range.Value.Begin) && (m.TimeBegin == DateTime.MinValue || m.TimeBegin < range.Value.End)));
}
