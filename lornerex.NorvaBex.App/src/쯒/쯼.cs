using lornerex.App.Localization;
using lornerex.App.UI;

namespace 쯒;

/// <summary>
/// Dialog base of the lornerex.NorvaBex.App dialogs: a caption, a cancel and an accept button; accept runs
/// <see cref="Accept()"/>, which decides whether the dialog is accepted.
/// </summary>
internal class 쯼 : uiDialog_Window
{
	private static readonly bbLoc locCancel = new("쯒.쯼.cancel", nameof(locCancel), bbLocalizationPriority.Normal);
	private static readonly bbLoc locAccept = new("쯒.쯼.ok", nameof(locAccept), bbLocalizationPriority.Normal);

	private readonly uiButton acceptButton;

	public 쯼(string caption, string classes = null, uiStyle style = null) : base(classes, style)
	{
		Setup.Caption(caption);
		CancelButton = AddButton(locCancel, null, _ => DialogResult.Cancel());
		acceptButton = AddButton(locAccept, null, _ => Accept());
		AcceptButton = acceptButton;
	}

	/// <summary>The cancel button.</summary>
	public uiButton 쮉() => CancelButton;

	/// <summary>The accept button.</summary>
	public uiButton 쯚() => acceptButton;

	/// <summary>Lets the window take the whole free size (dialogs with a table).</summary>
	public void FitToWindow() => WindowControl.Setup.Width_Fit().Height_Fit();

	/// <summary>Accept: checks and takes the values; accepts by default.</summary>
	protected virtual void Accept() => DialogResult.Accept();

	/// <summary>Shows the dialog; true when it was accepted.</summary>
	public static Task<bool> 쯒(쯼 dialog) => uiEngine.Root.ShowDialog(dialog);
}
