/*
 * Serves the report interface's prompts by passing each request to a dialog. The driver and
 * vehicle pickers take entries from a selection dialog, then load each full record through the
 * session API with the session access token. DocumentDriverPeriod builds a driver document in a
 * dialog and checks it for an undocumented-period conflict. It then saves the document, flags
 * settings as changed and asks the shell to refresh.
 */
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core;

namespace ShellCore;

internal class ReportUserInterface : API_REPORT_UI_INTERFACE
{
    /// <summary>
    /// Message passes this object to the message dialog; DocumentDriverPeriod uses it to reach the
    /// shell when it is a MainShellPage.
    /// </summary>
    readonly uiObject owner;

    public ReportUserInterface(uiObject owner)
    {
        this.owner = owner;
    }

    public async Task<string> AskText(string caption, string value = "", bool multiline = false) => multiline
        ? await uiDialog_Input.ShowMultiline(caption, value)
        : await uiDialog_Input.Show(caption, value);

    /// <summary>
    /// Asks again until the text parses as an int or is left empty, and empty returns null. For
    /// example, entering "12a" shows an error message that contains "12a", then prompts again with
    /// the field reset to the original value.
    /// </summary>
    public async Task<int?> AskInt(string caption, int value = 0)
    {
        while (true)
        {
            string text = await uiDialog_Input.Show(caption, value.ToString());
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            if (int.TryParse(text, out int x))
            {
                return x;
            }

            await Message(a.nj.쯸쯄(), a.nj.쯦쯌() + text + a.nj.쯞쮈());
        }
    }

    public Task<(DateTime From, DateTime To)?> PickInterval(DateTime? begin = null, DateTime? end = null,
        string timeZoneId = null) => uiDialog_DateTimeInterval.Show(begin, end, timeZoneId);

    public Task<string> PickTimeZone(string timeZoneId = null) => uiDialog_TimeZone.Show(timeZoneId);

    /// <summary>
    /// Returns null if the dialog is cancelled. Each selected driver is loaded with Data, Documents
    /// and Evaluation off, and the loads are awaited one after another. Responses without a Driver
    /// are dropped, so the result can be shorter than the selection.
    /// </summary>
    public async Task<List<Driver>> PickDrivers(List<string> selectedIdentities)
    {
        List<DashBoardDriver> list = await global::Dialogs.DriverSelectDialog.Show(selectedIdentities);
        if (list == null)
        {
            return null;
        }

        List<Driver> list2 = new List<Driver>();
        foreach (DashBoardDriver item in list)
        {
            API_DriverLoad_Response api_DriverLoad_Response = await ShellSession.GetApi().DriverLoad(new API_DriverLoad_Request
            {
                Token = ShellSession.GetAccessToken(),
                DriverIdentity = item.Identity,
                Data = false,
                Documents = false,
                Evaluation = false
            });
            if (api_DriverLoad_Response.Driver != null)
            {
                list2.Add(api_DriverLoad_Response.Driver);
            }
        }

        return list2;
    }

    /// <summary>
    /// Follows the PickDrivers pattern: null on cancel, one VehicleLoad per selected entry in
    /// sequence, and responses without a Vehicle skipped.
    /// </summary>
    public async Task<List<Vehicle>> PickVehicles(List<string> selectedIdentities)
    {
        List<DashBoardVehicle> list = await global::lornerex.NorvaBex.App.GUI2.SelectVehiclesDialog.Show(selectedIdentities);
        if (list == null)
        {
            return null;
        }

        List<Vehicle> list2 = new List<Vehicle>();
        foreach (DashBoardVehicle item in list)
        {
            API_VehicleLoad_Response api_VehicleLoad_Response = await ShellSession.GetApi().VehicleLoad(new API_VehicleLoad_Request
            {
                Token = ShellSession.GetAccessToken(),
                VehicleIdentity = item.Identity,
                Data = false,
                Evaluation = false
            });
            if (api_VehicleLoad_Response.Vehicle != null)
            {
                list2.Add(api_VehicleLoad_Response.Vehicle);
            }
        }

        return list2;
    }

    public Task<string> PickOption(string caption, IReadOnlyList<ReportOption> options, string selectedKey = null)
        => global::Dialogs.ChoiceDialog.Show(caption, options.Select(option => (option.Key, option.Text, option.Description)), selectedKey);

    /// <summary>
    /// Option keys are stored as item values, so selectedKeys are passed as objects and the chosen
    /// values are cast back to strings. The null-conditional turns a cancelled dialog into a null
    /// result.
    /// </summary>
    public async Task<List<string>> PickOptions(string caption, IReadOnlyList<ReportOption> options,
        IEnumerable<string> selectedKeys)
        => (await uiDialog_Select.ShowMulti(
                caption,
                options.Select(option => new uiSelectItem(option.Text, option.Key)).ToList(),
                selectedKeys.Cast<object>()))?
            .Select(item => (string)item.Value).ToList();

    public async Task<bool> DocumentDriverPeriod(Driver driver, DateTime from, DateTime to)
    {
        (DriverDocument document, bool save) = await global::lornerex.NorvaBex.App.Module.Driver._edit.DialogEdit.DialogToAdd(new DriverDocument
        {
            TimeBegin = from,
            TimeEnd = to
        });

        if (document == null)
        {
            return false;
        }

        // If the conflict check returns false, the method returns false before any save request is
        // sent.
        if (!await global::lornerex.NorvaBex.App.Module.Driver._edit.DialogEdit.AskForConflict_UndocumentedPeriod(driver, document))
        {
            return false;
        }

        // The identity is set only after both checks pass, just before the save request.
        document.Identity = Guid.NewGuid().ToString();
        await global::ShellCore.ShellSession.GetApi().DriverDocumentSave(new API_DriverDocumentSave_Request
        {
            Token = global::ShellCore.ShellSession.GetAccessToken(),
            DriverIdentity = driver.Identity,
            Document = document
        });

        // Runs only after the save has been awaited. A fast refresh with the argument 10 is
        // requested only when the owner is a MainShellPage whose GetShell returns a shell.
        global::ShellCore.ShellSession.MarkSettingsChanged();
        (owner as MainShellPage)?.GetShell()?.RefreshFastFor(10);
        return true;
    }

    /// <summary>
    /// Only the text reaches the confirm dialog; the caption is not passed to it.
    /// </summary>
    public async Task<bool> Confirm(string caption, string text)
        => await uiDialog_Confirm.Show(text);

    public async Task Message(string caption, string text)
        => await uiDialog_Message.Show(owner, text, caption);
}
