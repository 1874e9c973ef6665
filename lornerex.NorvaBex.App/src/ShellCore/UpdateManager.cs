/*
 * Runs the update flow against bbApp.Server.Updating: CheckForUpdatesAsync stores the server's
 * answer in ShellSession.UpdateCheck, and GetVersionText and InstallUpdateAsync later read that
 * shared value through ShellSession.IsUpdateAvailable. The check therefore has to run before the
 * other two can report or install anything. Installing asks the user to confirm, then downloads
 * with a cancellable progress object shown in a wait dialog. It then starts the installer and ends
 * the process with exit code 0.
 */
using lornerex.App;
using lornerex.App.Localization;

using lornerex.App.Server.Update.API;
using lornerex.App.UI;
using System;
using System.Threading.Tasks;
using a;

namespace ShellCore;

/// <summary>
/// Checks for, confirms, downloads and launches program updates, using the check result kept in
/// ShellSession.UpdateCheck.
/// </summary>
internal static class UpdateManager
{
	/// <summary>
	/// Never throws: a failed check or an exception is only written as a yellow warning. ShellSession.UpdateCheck is
	/// overwritten even when the result is not OK.
	/// </summary>
	public static async Task CheckForUpdatesAsync()
	{
		try
		{
			// Check for updates
			ShellSession.UpdateCheck = await bbApp.Server.Updating.CheckAsync();
			// A response that arrived but is not OK is reported with its own ErrorMessage, after
			// the same prefix text used for exceptions.
			if (!ShellSession.UpdateCheck.OK)
				bbApp.Progress.WriteWarning($"{nj.쯞쮊()}{ShellSession.UpdateCheck.ErrorMessage}", ConsoleColor.Yellow);
		}
		catch (Exception ex)
		{
			bbApp.Progress.WriteWarning($"{nj.쯞쮊()}{ex.Message}", ConsoleColor.Yellow);
		}
	}

	/// <summary>
	/// With an update available, the text gets two parameters: the running release version, then
	/// the offered version. Otherwise it gets only the running release version.
	/// </summary>
	public static string GetVersionText() => ShellSession.IsUpdateAvailable()
			? updateAvailableLoc.GetText(null, [bbLocParam.Text(ShellSession.GetReleaseVersion()), bbLocParam.Text(ShellSession.UpdateCheck.Version.ToString())])
			: currentVersionLoc.GetText(null, [bbLocParam.Text(ShellSession.GetReleaseVersion())]);

    /// <summary>
    /// Divides a byte count by 1024 twice in floating point, so 5242880 becomes 5 before the format
    /// string and unit suffix are applied.
    /// </summary>
    public static string FormatMegabytes(long c) => (c / 1024d / 1024d).ToString(nj.쮜쯙()) + nj.쮜쮁();

    private static readonly bbLoc currentVersionLoc = new bbLoc(nj.쮜쯔(), nj.쯛쯒(), bbLocalizationPriority.High, nj.쯛쯚());
    private static readonly bbLoc updateAvailableLoc = new bbLoc(nj.쯛쮉(), nj.쯛쯪(), bbLocalizationPriority.High, nj.쯛쮜());
    private static readonly bbLoc confirmMessageLoc = new bbLoc(nj.쯛쯛(), nj.쯛찀(), bbLocalizationPriority.High, nj.쯛쮹());
    private static readonly bbLoc confirmTitleLoc = new bbLoc(nj.쯛쮩(), nj.쯛쮢(), bbLocalizationPriority.High, nj.쯛쯣());
    private static readonly bbLoc confirmButtonLoc = new bbLoc(nj.쯛쯦(), nj.쯛쯬(), bbLocalizationPriority.High, nj.쯛쮲());
    private static readonly bbLoc downloadingLoc = new bbLoc(nj.쯛쮝(), nj.쯛쯶(), bbLocalizationPriority.High, nj.쯛쮯());

	/// <summary>
	/// Does nothing unless ShellSession.IsUpdateAvailable() is true. The user must confirm before anything is downloaded.
	/// </summary>
	public static async Task InstallUpdateAsync(uiObject c)
	{
        if (ShellSession.IsUpdateAvailable())
        {
            // Keeps this response in a local so the confirm text, the download and the dialogs use
            // the same version and size, even if ShellSession.UpdateCheck is replaced meanwhile.
            CheckUpdate_Response update = ShellSession.UpdateCheck;
            if (await uiDialog_Confirm.Show(confirmMessageLoc.GetText(null, [bbLocParam.Text($"{update.Version}"), bbLocParam.Text(FormatMegabytes(update.FileSize))]), confirmTitleLoc.GetText(), confirmButtonLoc.GetText()))
            {
                // The same progress object drives the wait dialog and is passed to DownloadAsync,
                // whose cancellation token also comes from it.
                bbAppProgress_ths progress = new bbAppProgress_ths(nj.쯞쯉());
                uiDialog_Wait waitDialog = uiDialog_Wait.Show(c, progress, downloadingLoc.GetText(null, [bbLocParam.Text($"{update.Version}")]), true);
                string? installerPath = null;

                // Download installer
                try
                {
                    installerPath = await bbApp.Server.Updating.DownloadAsync(update, progress, progress.CancellationToken);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception downloadError)
                {
                    waitDialog.DialogResult.Accept();
                    await uiDialog_Error.Show(downloadError);
                    return;
                }
                finally
                {
                    // Runs on success and on cancellation. A cancelled download is swallowed
                    // above, which leaves installerPath null, so the method returns without
                    // installing.
                    waitDialog.DialogResult.Accept();
                }

                if (installerPath != null)
                {
                    // If starting the installer throws, the error is shown and the application
                    // keeps running instead of exiting.
                    try
                    {
                        bbApp.Server.Updating.RunInstaller(installerPath);
                    }
                    catch (Exception ex)
                    {
                        await uiDialog_Error.Show(ex);
                        return;
                    }

                    // Close application
                    Environment.Exit(0);
                    return;
                }
            }
        }
	}
}
