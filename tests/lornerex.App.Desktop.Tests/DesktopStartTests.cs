using System.Runtime.InteropServices;
using lornerex.App.UI;
using lornerex.App.UI.Desktop;
using SkiaSharp;
using Xunit;

namespace lornerex.App.Desktop.Tests;

/// <summary>A test that needs an X display (run under xvfb-run); skipped only when DISPLAY is not set.</summary>
public sealed class DisplayFactAttribute : FactAttribute
{
    public DisplayFactAttribute()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            Skip = "No X display (DISPLAY is not set).";
    }
}

/// <summary>
/// First window of a test application: records what the start path did, and closes the window
/// once it has painted a few frames and its async start-up work has resumed on the UI thread.
/// </summary>
public class TestWindow : uiObject, IbbAppManifestProvider
{
    public static bbAppManifest Manifest { get; } = new()
    {
        App = new bbAppManifest_App { ID = "lornerex-desktop-tests", Name = "Desktop test", Folder = "lornerex-desktop-tests-" + Guid.NewGuid().ToString("N"), Type = bbAppType.Desktop, Language = "en" },
        Assemblies = { typeof(TestWindow) },
        UI = new() { ClientWidth = 640, ClientHeight = 480 }
    };

    [DllImport("libglfw.so.3")] private static extern IntPtr glfwGetCurrentContext();
    [DllImport("libglfw.so.3")] private static extern void glfwSetWindowShouldClose(IntPtr window, int value);
    [DllImport("libglfw.so.3")] private static extern void glfwGetWindowSize(IntPtr window, out int width, out int height);

    public static bool InitializedBeforeWindow;
    public static int MainThread;
    public static int ResumedOnThread = -1;
    public static int Paints;
    public static (int w, int h) WindowSize;
    private static IntPtr window;
    private static Timer watchdog;

    public TestWindow(string classes = null, uiStyle style = null) : base(classes, style)
    {
        // Start must have initialised bbApp and created the window (with its synchronization
        // context) before the first window is added.
        InitializedBeforeWindow = bbApp.IsInitialized && SynchronizationContext.Current?.GetType().Name == "uiDesktopSynchronizationContext";
        MainThread = Environment.CurrentManagedThreadId;
        Setup.Layout_Dock_Fill().ColorBackground(new SKColor(0x20, 0x90, 0xE0));
    }

    public override async void Initialize()
    {
        base.Initialize();
        await Task.Run(() => Thread.Sleep(20));
        ResumedOnThread = Environment.CurrentManagedThreadId;
        Invalidate();
    }

    protected override void PrePaint(SKCanvas c)
    {
        base.PrePaint(c);
        Paints++;
        if (window == IntPtr.Zero)
        {
            window = glfwGetCurrentContext();
            glfwGetWindowSize(window, out int w, out int h);
            WindowSize = (w, h);
            // Safety net: a window that never finishes is closed after 30 s.
            watchdog = new Timer(_ => glfwSetWindowShouldClose(window, 1), null, 30000, Timeout.Infinite);
        }
        if (Paints >= 3 && ResumedOnThread != -1)
            glfwSetWindowShouldClose(window, 1);
        else
            Invalidate();
    }
}

public class DesktopStartTests
{
    [DisplayFact]
    public void StartOpensTheWindowFromTheManifestRendersTheFirstWindowAndReturnsWhenClosed()
    {
        bbApp_Desktop.Start<TestWindow>(new[] { "--lang", "en" });

        Assert.True(TestWindow.InitializedBeforeWindow);
        Assert.IsType<UI.bbStorage_Desktop>(bbApp.Storage);
        Assert.Equal((640, 480), TestWindow.WindowSize);
        Assert.True(TestWindow.Paints >= 3);
        // Async work of the first window resumed on the UI thread, pumped by the render loop.
        Assert.Equal(TestWindow.MainThread, TestWindow.ResumedOnThread);

        string data = bbApp.AppInfo.DataPath;
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}
