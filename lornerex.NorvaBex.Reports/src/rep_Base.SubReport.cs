using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.Reports;

/// <summary>
/// A report built as a section of another (the company report): it takes its owner's API,
/// parameters, result, reporter and company instead of opening its own build.
/// </summary>
public abstract partial class rep_Base
{
    /// <summary>The parameters the report builds with; a section shares its owner's list.</summary>
    public List<ReportParam> Params => parameters;

    /// <summary>The result of the build in progress, or null when built without one.</summary>
    public ReportResult? Result { get; private set; }

    /// <summary>The company the report is built for, when it was loaded.</summary>
    public CompanyDetails? Company { get; private set; }

    /// <summary>
    /// Makes the report a section of its owner: the same API and token, parameter list, result,
    /// reporter (fonts), company name and company; key is the section's key in its owner.
    /// </summary>
    public void InitializeSubReport(API_WELMERIO_INTERFACE api, string token, List<ReportParam> prms, ReportResult? result, Reporter reporter, string companyName, string key, CompanyDetails? company)
    {
        API = api;
        Token = token ?? "";
        parameters = prms ?? new List<ReportParam>();
        Result = result;
        IsParamsView = false;
        UtcTime = DateTime.UtcNow;
        fontsOf = reporter;
        fontSmall = fontNormal = fontBold = fontCaption = null;
        CompanyName = companyName ?? "";
        Company = company;
    }

    /// <summary>A click on one of the section's own parameter rows, handled as a click on the report.</summary>
    public virtual Task<repClickResult> OnSectionClick(repClickContext ctx) => OnItemClick(ctx);
}
