using System.Threading.Tasks;

namespace lornerex.App.UI
{
    /// <summary>
    /// Dialog window with the yes/cancel buttons of the lornerex.NorvaBex.App dialogs: Cancel closes it, Yes runs
    /// <see cref="d_YesNoCustomCancel_Yes"/>, which accepts by default.
    /// </summary>
    public class uiDialogWindow : uiDialog_Window
    {
        private static readonly Localization.bbLoc locCancel = new("uiDialogWindow.Cancel", nameof(locCancel), Localization.bbLocalizationPriority.Normal);
        private static readonly Localization.bbLoc locYes = new("uiDialogWindow.Yes", nameof(locYes), Localization.bbLocalizationPriority.Normal);

        /// <param name="caption">Window caption.</param>
        /// <param name="position">Margin of the window from the top left corner; null centres it.</param>
        /// <param name="size">Width of the window; null sizes it to the content.</param>
        public uiDialogWindow(string caption = null, string position = null, string size = null, string classes = null, uiStyle style = null) : base(classes, style)
        {
            Setup.Caption(caption ?? string.Empty);
            if (position != null) WindowControl.Setup.Layout_Margin(uiAlign.Start, uiAlign.Start).Margin(position);
            if (size != null) WindowControl.Setup.Width(size);

            CancelButton = AddButton(locCancel, null, _ => DialogResult.Cancel());
            AcceptButton = AddButton(locYes, null, _ => d_YesNoCustomCancel_Yes());
        }

        /// <summary>The Yes button (and Enter): accepts the dialog.</summary>
        protected virtual void d_YesNoCustomCancel_Yes() => DialogResult.Accept();

        /// <summary>Shows the dialog over the root; true when it was accepted.</summary>
        public static Task<bool> Show(uiDialogWindow dialog) => uiEngine.Root.ShowDialog(dialog);
    }
}
