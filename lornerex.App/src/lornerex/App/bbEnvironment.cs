namespace lornerex.App;

using System;
using System.Globalization;
using System.Runtime.InteropServices;

/// <summary>
/// Environment detection for native hosts. The Blazor subclass overrides the browser-related
/// members.
/// </summary>
public class bbEnvironment
{
    private readonly bbPlatform _platform;
    private readonly string _language;
    private readonly string _timeZone;

    // pomocná metoda pro P/Invoke (GetSystemMetrics z user32.dll)
    [DllImport("user32.dll", SetLastError = true)]
    private static extern int GetSystemMetrics(int nIndex);

    // Definice konstant pro index metriky
    private const int SM_MAXIMUMTOUCHES = 95;

    /// <summary>
    /// Platform, language and time zone are captured once at construction. Later culture or
    /// time-zone changes are not reflected.
    /// </summary>
    public bbEnvironment()
    {
        // Detekce platformy
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            _platform = bbPlatform.Windows;
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            _platform = bbPlatform.Linux;
        else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            _platform = bbPlatform.macOS;
        else
            _platform = bbPlatform.Unknown;

        // Language a TimeZone z aktuální kultury a lokální časové zóny
        _language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        _timeZone = TimeZoneInfo.Local.Id;
    }

    // Stub-related methods (mimic C++ shared pattern)
    public virtual bool IsSupported => !OperatingSystem.IsBrowser();
    public virtual bbPlatform Platform => _platform;
    public virtual bbRuntime Runtime => bbRuntime.Native;

    // Touch and input detection (overridden by Blazor in subclass)
    public virtual bool IsMobile => false;
    /// <summary>
    /// Evaluated on every access, and calls into the OS on Windows each time.
    /// </summary>
    public virtual bool HasTouchScreen => DetectTouchScreen();
    public virtual bool HasPhysicalKeyboard => true;
    public virtual bool HasFinePointer => true;
    public virtual bool CanHover => true;

    // Language and locale (overridden by Blazor in subclass)
    public virtual string BrowserName => string.Empty;
    public virtual string BrowserVersion => string.Empty;
    public virtual string UserAgent => string.Empty;
    public virtual string Language => _language;
    public virtual string TimeZone => _timeZone;

    // Runtime convenience methods
    public bool IsPWA => Runtime == bbRuntime.PWA;
    /// <summary>
    /// PWA counts as a browser runtime as well.
    /// </summary>
    public bool IsBrowser => Runtime == bbRuntime.Browser || Runtime == bbRuntime.PWA;
    public bool IsNative => Runtime == bbRuntime.Native;

    // Keyboard method (implemented based on platform and input detection)
    public virtual bool ShowSoftwareKeyboard
    {
        get
        {
            // In the base class Runtime is always Native, so this getter always returns false
            // unless a subclass overrides Runtime.
            if (IsNative) return false;

            // Desktop with physical keyboard? False
            if (HasPhysicalKeyboard && !IsMobile) return false;

            // True only if HasTouchScreen && !HasFinePointer
            if (HasTouchScreen && !HasFinePointer) return true;

            return false;
        }
    }

    // Touch detection logic (Windows with native P/Invoke)
    private bool DetectTouchScreen()
    {
        bool result;

        // user32 is only loaded on Windows, so the P/Invoke never runs on other platforms.
        if (_platform == bbPlatform.Windows)
        {
            // Windows: detekce pomocí GetSystemMetrics(SM_MAXIMUMTOUCHES)
            // vrací počet podporovaných touch inputů (0 = non-touch)
            try
            {
                int count = GetSystemMetrics(SM_MAXIMUMTOUCHES);
                result = count > 0;
            }
            catch
            {
                // Fallback pokud P/Invoke fails
                result = false;
            }
        }
        else
        {
            // Linux/macOS: stub, vždy false
            result = false;
        }

        return result;
    }
}
