/*
 * Imports a saved evaluation file, creates and saves driver documents, reloads the driver with its
 * evaluation, and exports the current evaluation to a file. Import fills evaluationExport,
 * fileName, viewRange and imported before calling Read, and the export reuses that view range and
 * note. Saving a document sets forceReevaluation, which the next load sends with DriverLoad and
 * then clears. Failures go to an error dialog or the progress log and are not rethrown.
 */
namespace DesktopApp;

using Common;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using DesktopCore;
using lornerex.NorvaBex.App.Framework;
using DocumentDialog = lornerex.NorvaBex.App.uiDialog_DriverDocument;

internal partial class EvaluationPage : PageBase
{
    #region Import

    private async Task Import()
    {
        try
        {
            var files = await bbApp.Storage.PickFilesAsync(ImportPickerKey, [Literals.FileExtension()], false);
            // An empty result means the picker was cancelled, and the page state stays as it was.
            if (files.Length > 0)
            {
                var data = await File.ReadAllBytesAsync(files[0]);

                string? password = null;
                // The password is asked for only when the data is protected. A null answer cancels
                // the import before any field is overwritten.
                if (EvaluationFile.IsProtected(data))
                {
                    password = await uiDialog_Input.ShowPassword(locPassword.GetText(), null);
                    if (password == null) return;
                }

                evaluationExport = await EvaluationFile.Open(data, password);
                fileName = Path.GetFileName(files[0]);
                // A range is kept only when both ends are present. If either end is missing,
                // viewRange becomes null and a later export passes no bounds.
                viewRange = evaluationExport.ViewBegin == null || evaluationExport.ViewEnd == null ? null : (evaluationExport.ViewBegin.Value, evaluationExport.ViewEnd.Value);
                imported = true;

                await Read();

                files = null;
                data = null;
            }
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }
    #endregion
    #region Make

    private async Task Make(Message message)
    {
        if (driverIdentity != null && Client() != null)
        {
            DriverDocument? document = null;
            // DateTime.MinValue counts as unset. Only when both times are set does the dialog get
            // a prefilled document; otherwise it gets null.
            if ((message.TimeBegin != DateTime.MinValue) && (message.TimeEnd != DateTime.MinValue)) document = new DriverDocument { TimeBegin = message.TimeBegin, TimeEnd = message.TimeEnd };

            var (created, print) = await DocumentDialog.Show(document);

            if (created != null)
            {
                if (await DocumentDialog.Confirm(driver, created))
                {
                    try
                    {
                        // A new GUID is set on the client before saving, so each confirmed
                        // document gets its own identity.
                        created.Identity = Guid.NewGuid().ToString();
                        await Client().DriverDocumentSave(new API_DriverDocumentSave_Request { Token = SessionToken(), DriverIdentity = driverIdentity, Document = created });

                        // These run only after the save succeeds. The next load then asks for
                        // reevaluation, and cached driver data is dropped.
                        forceReevaluation = true;
                        lornerex.NorvaBex.App.DriverCache.Invalidate();

                        Reporter()?.Advance(10);

                        // Printing replaces the view refresh. Without print, a driver or a
                        // reporter, the view is updated instead.
                        if (print && driver != null && Reporter() != null)
                        {
                            await Reporter().Print(new rep_DocumentPrint { Driver = driver, Document = created });
                        }
                        else
                        {
                            UpdateView();
                        }
                    }
                    catch (Exception ex)
                    {
                        await uiDialog_Error.Show(ex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This is an async void event handler, so the outer try keeps exceptions from escaping to the
    /// caller.
    /// </summary>
    private async void Make(object sender, object? args)
    {
        try
        {
            if (driverIdentity != null && Client() != null)
            {
                var progress = new lornerex.App.bbAppProgress_ths(Literals.LoadProgressTitle())
                {
                    Note = evaluationExport?.Note ?? Literals.Blank()
                };

                var wait = uiDialog_Wait.Show(this, progress, locLoading.GetText());
                try
                {
                    progress.WriteBegin(Literals.LoadBegin(), ConsoleColor.DarkMagenta);

                    var response = await Client().DriverLoad(new API_DriverLoad_Request
                    {
                        Token = SessionToken(),
                        DriverIdentity = driverIdentity,
                        Documents = true,
                        Data = true,
                        Evaluation = true,
                        ForceReevaluation = forceReevaluation
                    });
                    // The flag is cleared only after DriverLoad returns. If the call throws, it
                    // stays set and the next load asks again.
                    forceReevaluation = false;

                    if (response.Driver != null)
                    {
                        progress.WriteMessage(Literals.LoadMessage(), ConsoleColor.White);
                        await Make(response.Driver);
                    }

                    progress.WriteEnd(Literals.LoadEnd(), ConsoleColor.DarkMagenta);
                }
                catch (Exception ex)
                {
                    // Load failures are written to the progress log rather than shown in the error
                    // dialog.
                    progress.WriteError(Literals.LoadError() + ex.Message, Literals.Blank(), ConsoleColor.Red);
                }
                finally
                {
                    // The wait dialog is closed on both success and failure.
                    wait.DialogResult.Accept();
                }
            }
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }
    #endregion
    #region Export

    private async void Export_Dwg(object sender, object? args)
    {
        if (driver != null)
        {
            ExportOptions? options = await ExportOptions.Show(evaluationExport?.Note ?? Literals.Blank());
            if (options != null)
            {
                try
                {
                    // The bytes are built before a location is chosen, so cancelling the picker
                    // throws them away.
                    var bytes = await EvaluationFile.Save(EvaluationFile.Create(driver, viewRange?.Item1, viewRange?.Item2, options.IncludeDetails(), options.Anonymize()), options.Compress(), options.Protect());

                    var extension = options.Protect() ? Literals.ProtectedFileExtension() : Literals.FileExtension();
                    // An anonymized name is prefix plus timestamp. Otherwise spaces in the full
                    // name become underscores, so "Ann Lee" gives prefix, "Ann_Lee", separator and
                    // timestamp. A null name leaves an empty part.
                    var name = !options.Anonymize() ? Literals.ExportFilePrefix() + driver.PersonalInformation?.FullName?.ToString()?.Replace(' ', '_') + Literals.ExportNameSeparator() + DateTime.Now.ToString(Literals.ExportTimestampFormat()) : Literals.ExportFilePrefix() + DateTime.Now.ToString(Literals.ExportTimestampFormat());

                    // A null path means cancelled: nothing is written and no message is shown.
                    var path = await bbApp.Storage.PickSaveFileAsync(ExportPickerKey, name + Literals.ExtensionSeparator() + extension, [extension]);
                    if (path != null)
                    {
                        await File.WriteAllBytesAsync(path, bytes);
                        await uiDialog_Message.Show(this, locExported.GetText());
                    }
                }
                catch (Exception ex)
                {
                    await uiDialog_Error.Show(ex);
                }
            }
        }
    }
    #endregion
}
