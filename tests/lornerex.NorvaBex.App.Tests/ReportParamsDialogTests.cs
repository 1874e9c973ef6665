/*
 * Builds tagm.uiDialog_ReportParams for a DateTime parameter and a Boolean parameter. It edits the
 * controls the dialog made for them, reached through its private _controls map, and invokes the
 * private yes handler. Each value must come back as invariant text, and the dialog must be
 * accepted.
 */
using System.Reflection;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The report parameter dialog: typed values are written back to the parameters in their stored form.</summary>
[Collection("bbApp")]
public class ReportParamsDialogTests
{
    public ReportParamsDialogTests(AppFixture app) { }

    [Fact]
    public void ADateTypedWithAShortHourAndASwitchAreStoredInvariantlyAndTheDialogIsAccepted()
    {
        var date = new ReportParam { Name = "From", ParseType = ReportParamParseType.DateTime, Value = "2024-01-01T00:00:00" };
        var flag = new ReportParam { Name = "Detail", ParseType = ReportParamParseType.Boolean, Value = "false" };
        var dialog = new tagm.uiDialog_ReportParams("Report", new List<ReportParam> { date, flag });

        var controls = (Dictionary<ReportParam, uiControlBase>)typeof(tagm.uiDialog_ReportParams)
            .GetField("_controls", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(dialog)!;
        // The stored ISO value is shown as day.month.year with two-digit hours, minutes and
        // seconds.
        Assert.Equal("1.1.2024 00:00:00", ((uiControlText)controls[date]).Value);
        ((uiControlText)controls[date]).Value = "5.3.2024 7:05:00";
        ((uiControlSwitch)controls[flag]).IsChecked = true;

        typeof(tagm.uiDialog_ReportParams).GetMethod("d_YesNoCustomCancel_Yes", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(dialog, null);

        // The one-digit hour typed into the control is stored padded to two digits, in the
        // sortable yyyy-MM-ddTHH:mm:ss form.
        Assert.Equal("2024-03-05T07:05:00", date.Value);
        // A checked switch is stored as "True", capitalised, in the form bool.ToString gives.
        Assert.Equal("True", flag.Value);
        Assert.True(dialog.DialogResult.IsAccepted);
    }
}
