namespace lornerex.App;

using System;
using System.Diagnostics;

/// <summary>
/// Interní služba pro práci s médii a zařízením.
/// Poskytuje univerzální API napříč platformami.
/// Výchozí metody vyhodí <see cref="NotSupportedException"/>, dokud nebudou implementovány
/// v platform-specifických podtřídách.
/// </summary>
public class bbMedia
{
    /// <summary>
    /// Indikuje zda je služba plně podporována na aktuální platformě/backendu.
    /// </summary>
    public virtual bool IsSupported => false;

    /// <summary>
    /// Kopíruje text do systémové schránky.
    /// </summary>
    /// <exception cref="NotSupportedException">Platformě chybí implementace.</exception>
    public virtual void ClipboardSetText(string text)
    {
        throw new NotSupportedException(
            "ClipboardSetText is not implemented. Register platform implementation (bbApp.Media = ...).");
    }

    /// <summary>
    /// Spustí vibrační motor na daný počet milisekund.
    /// </summary>
    /// <exception cref="NotSupportedException">Platformě chybí implementace.</exception>
    public virtual void Vibrate(int milliseconds)
    {
        throw new NotSupportedException(
            "Vibrate is not implemented. Register platform implementation (bbApp.Media = ...).");
    }

    /// <summary>
    /// Otevře softwarovou klávesnici (iOS/Android).
    /// </summary>
    /// <exception cref="NotSupportedException">Platformě chybí implementace.</exception>
    public virtual void KeyboardOpen()
    {
        throw new NotSupportedException(
            "KeyboardOpen is not implemented. Register platform implementation (bbApp.Media = ...).");
    }

    /// <summary>
    /// Zavře softwarovou klávesnici (iOS/Android).
    /// </summary>
    /// <exception cref="NotSupportedException">Platformě chybí implementace.</exception>
    public virtual void KeyboardClose()
    {
        throw new NotSupportedException(
            "KeyboardClose is not implemented. Register platform implementation (bbApp.Media = ...).");
    }

    /// <summary>
    /// Otevře odkaz v asociované aplikaci (typicky ve výchozím prohlížeči).
    /// </summary>
    /// <param name="url">URL adresa</param>
    /// <exception cref="PlatformNotSupportedException">V prohlížeči — je třeba Blazor implementace.</exception>
    public virtual void OpenLink(string url)
    {
        // Shell execute hands the string to the OS. Any file path or command registered with the
        // shell is opened, not only web links.
        if (OperatingSystem.IsBrowser())
            throw new PlatformNotSupportedException("OpenLink requires Blazor override.");

        Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
    }
}
