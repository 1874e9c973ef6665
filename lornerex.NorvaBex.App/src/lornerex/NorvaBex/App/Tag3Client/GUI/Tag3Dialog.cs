using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using ShellCore;

namespace lornerex.NorvaBex.App.Tag3Client.GUI
{
    /// <summary>
    /// A dialog of the Tag3 screens (Dialog_DriverLoad): a dialog window with the session's API and
    /// token and the main window (the main shell <see cref="MainShell"/>) they share.
    /// </summary>
    internal class Tag3Dialog : uiDialogWindow
    {
        public Tag3Dialog(string caption = "") : base(caption)
        {
        }

        protected static API_WELMERIO_INTERFACE? shared_Token() => AppState.Api;

        protected static string shared_TokenJWT() => AppState.AccessToken;

        /// <summary>The main shell shown under the dialog, or null.</summary>
        protected static MainShell? shared_Window_Main() => uiEngine.Root.Children.GetCopy().OfType<MainShell>().FirstOrDefault();
    }

    /// <summary>What the Tag3 dialogs ask of the main window.</summary>
    internal static class Tag3MainWindow
    {
        /// <summary>The drivers are loaded again: the shell polls the dashboard quickly for <paramref name="seconds"/>.</summary>
        public static void Tree_Load(this MainShell c, int seconds) => c.ScheduleRefresh(seconds);
    }
}
