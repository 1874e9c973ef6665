namespace lornerex.App.UI.Desktop;

/// <summary>
/// Desktop media implementation.
/// Provides clipboard write access via TextCopy. Vibration is a no-op.
/// </summary>
public class bbMedia_Desktop : bbMedia
{
	public override bool IsSupported => true;

	public override void ClipboardSetText(string text)
	{
		// Called on the thread of the caller. Failures from TextCopy are not caught here.
		TextCopy.ClipboardService.SetText(text);
	}

	public override void Vibrate(int milliseconds)
	{
		// No vibration on desktop
	}

	public override void KeyboardOpen()
	{
		// No on-screen keyboard on desktop
	}

	public override void KeyboardClose()
	{
		// No on-screen keyboard on desktop
	}
}
