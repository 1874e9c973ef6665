using System.Collections.Generic;
using System.Text.Json;
using a;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App;

/// <summary>
/// Per-user report parameter memory persisted via the server's setting store.
/// Each <see cref="Reports"/> entry maps a report name to its last-used parameter values;
/// <see cref="Shared"/> holds parameter values common to all reports.
/// </summary>
class ReportParamsSettings
{
    /// <summary>
    /// User scope: each user keeps separate remembered report parameters.
    /// </summary>
    public static readonly Setting<ReportParamsSettings> Descriptor = new Setting<ReportParamsSettings>(nj.쮜쮻(), SettingScope.User);

    /// <summary>
    /// Keyed by report name, then parameter name; starts empty so a new user has no remembered
    /// values.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> Reports { get; set; } = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Values shared by all reports, kept apart from the per-report entries.
    /// </summary>
    public Dictionary<string, string> Shared { get; set; } = new Dictionary<string, string>();
}
