using System.Diagnostics;
using System.Numerics;
using Silk.NET.Input;
using Silk.NET.Maths;
using Silk.NET.Windowing;
using SkiaSharp;
using lornerex.App;

namespace lornerex.App.UI.Desktop;

/// <summary>
/// Must be created on the thread that later calls Run, because the constructor installs the
/// synchronization context for the current thread.
/// </summary>
public class uiDesktopWindow : IDisposable
{
	private IWindow? _window;
	private IInputContext? _input;
	private GRGlInterface? _glInterface;
	private GRContext? _grContext;
	private GRBackendRenderTarget? _renderTarget;
	private SKSurface? _surface;
	private bool _disposed;

	// The synchronization context installed on the UI thread — lets non-UI code
	// queue continuations back onto the UI thread.
	private uiDesktopSynchronizationContext? _syncContext;

	public string Title { get; set; } = "lornerex.App";
	public int Width { get; set; } = 1280;
	public int Height { get; set; } = 720;
	public string? IconResourcePattern { get; set; }
	public bbAppWindowState State { get; set; }
	public bool IsRunning => _window != null && !_window.IsClosing;

	private readonly Stopwatch _stopwatch = new();

	// Key repeat state — for fast scrolling when a key is held down
	private Key? _repeatKey = null;
	private long _repeatStartMs = 0;
	private long _lastRepeatMs = 0;
	private const int REPEAT_DELAY_MS = 400;   // initial delay before repeating
	private const int REPEAT_RATE_MS = 35;     // interval between repeats
	/// <summary>
	/// The initial value is a no-op key. It only matters once _repeatKey is set.
	/// </summary>
	private uiKeyInfo _repeatKeyInfo = new('\0', uiKeys.None, false, false, false);

	public uiDesktopWindow()
	{
		// Install a custom SynchronizationContext on the UI thread so that
		// `await Task.Run(...)` returns to the UI thread for continuation.
		_syncContext = new uiDesktopSynchronizationContext(Environment.CurrentManagedThreadId);
		// Done in the constructor so that awaits made before Run also resume on this thread.
		SynchronizationContext.SetSynchronizationContext(_syncContext);
	}

	public void Run()
	{
		var options = WindowOptions.Default;
		options.Size = new Vector2D<int>(Width, Height);
		options.Title = Title;
		options.WindowState = State switch
		{
			bbAppWindowState.Maximized => Silk.NET.Windowing.WindowState.Maximized,
			bbAppWindowState.Fullscreen => Silk.NET.Windowing.WindowState.Fullscreen,
			_ => Silk.NET.Windowing.WindowState.Normal
		};
		options.VSync = true;
		options.PreferredStencilBufferBits = 8;
		options.PreferredBitDepth = new Vector4D<int> (8, 8, 8, 8);
		// Buffers are swapped by hand, only after a frame has actually been painted.
		options.ShouldSwapAutomatically = false;

		_window = Window.Create(options);
		_window.Load += Window_Load;
		_window.Render += Window_Render;
		_window.Resize += Window_Resize;
		_window.Closing += Window_Closing;

		_stopwatch.Start();
		_window.Run();
	}

	public void Close()
	{
		_window?.Close();
	}

	// --- Window events ---

	private void Window_Load()
	{
		if (_window == null) return;

		// Input and Skia depend on the GL context, which exists only once Load fires. The engine
		// is started last, after the surface is ready.
		SetupIcon();
		_input = _window.CreateInput();
		SetupInput();
		SetupSkia();

		uiEngine_Platform.Start();
	}

	private void Window_Render(double deltaTime)
	{
		if (_window == null || _surface == null) return;

		// Pump queued continuations on the UI thread (async await, dispatched calls)
		_syncContext?.Pump();

		// Check for key repeat
		ProcessKeyRepeat();

		var result = uiEngine_Platform.Animate();

		// Only paint if Animate says so
		if (result == uiEngineAnimateResult.Paintable)
		{
			uiEngine_Platform.Paint(_surface.Canvas);
			_grContext?.Flush();
			// Flush must come before the swap, or Skia's GL commands may not reach the back buffer
			// in time.
			_window.SwapBuffers();
		}
		else
		{
			// Nothing to paint — sleep briefly to avoid busy loop
			System.Threading.Thread.Sleep(10);
		}
	}

	private void Window_Resize(Vector2D<int> size)
	{
		// Rebuilds the surface at the new size. The GL interface and context are kept.
		SetupSkia();
		uiEngine_Platform.Invalidate();
	}

	private void Window_Closing()
	{
		// The engine is stopped before its surface is disposed, so it won't draw to a freed
		// surface. _renderTarget and _glInterface are left for Dispose.
		uiEngine_Platform.Stop();
		_surface?.Dispose();
		_surface = null;
		_grContext?.Dispose();
		_grContext = null;
		_input?.Dispose();
		_input = null;
	}

	// --- Skia/GL setup ---

	private void SetupSkia()
	{
		if (_window == null) return;

		_surface?.Dispose();
		_renderTarget?.Dispose();

		// The GL interface and context are created only once, or again if either one is missing.
		if (_glInterface == null || _grContext == null)
		{
			_glInterface?.Dispose();
			_grContext?.Dispose();
			// GL functions come from the window's context. With GLX every name resolves to a stub, and
			// Skia would call eglQueryString through one and crash, so egl* names resolve to nothing.
			var gl = _window.GLContext;
			_glInterface = GRGlInterface.Create(name => name.StartsWith("egl", StringComparison.Ordinal) ? IntPtr.Zero : gl.GetProcAddress(name));
			_grContext = GRContext.CreateGl(_glInterface);
		}

		var size = _window.FramebufferSize;
		// Framebuffer 0 is the window's default framebuffer, and 0x8058 is the sized RGBA8 format.
		var fbInfo = new GRGlFramebufferInfo(0, 0x8058); // GL_RGBA8 = 0x8058
		// The arguments are 0 samples and 8 stencil bits, matching PreferredStencilBufferBits.
		_renderTarget = new GRBackendRenderTarget(size.X, size.Y, 0, 8, fbInfo);
		// BottomLeft matches GL's default framebuffer origin, so drawing is not upside down.
		_surface = SKSurface.Create(_grContext, _renderTarget, GRSurfaceOrigin.BottomLeft, SKColorType.Rgba8888);
	}

	private void SetupIcon()
	{
		if (_window == null || string.IsNullOrEmpty(IconResourcePattern))
			return;

		try
		{
			var resource = lornerex.App.bbResource_ths.FindEmbeddedResource(IconResourcePattern);
			var bytes = resource.GetBytes();
			
			using var bitmap = SKBitmap.Decode(bytes);
			if (bitmap == null)
				return;

			// Ensure the bitmap is in Rgba8888 format. 
			// If it's Gray8, Argb8888, or Bgra8888, Silk.NET/GL might reject it or render it incorrectly as Rgba8888.
			using var converted = bitmap.ColorType == SKColorType.Rgba8888 ? bitmap : bitmap.Copy(SKColorType.Rgba8888);
			if (converted == null)
				return;

			// The pixels are copied into a managed array, because both bitmaps are disposed when
			// this method ends.
			var pixels = converted.GetPixelSpan().ToArray();
			var icon = new Silk.NET.Core.RawImage(converted.Width, converted.Height, pixels);
			_window.SetWindowIcon([icon]);
		}
		catch (Exception)
		{
			// Icon loading is optional; continue if it fails
		}
	}

	private void SetupInput()
	{
		if (_input == null) return;

		// Only devices present at load time are hooked. Devices connected later get no handlers.
		foreach (var kb in _input.Keyboards)
		{
			kb.KeyDown += Keyboard_KeyDown;
			kb.KeyUp += Keyboard_KeyUp;
			kb.KeyChar += Keyboard_KeyChar;
		}

		foreach (var mouse in _input.Mice)
		{
			mouse.MouseDown += Mouse_MouseDown;
			mouse.MouseUp += Mouse_MouseUp;
			mouse.MouseMove += Mouse_MouseMove;
			mouse.Scroll += Mouse_Scroll;
		}
	}

	private void Keyboard_KeyDown(IKeyboard keyboard, Key key, int scancode)
	{
		// Intercept Ctrl+V before passing to the engine — deliver the system
		// clipboard contents as a Paste message to all views and their forms.
		var ctrl  = keyboard.IsKeyPressed(Key.ControlLeft)  || keyboard.IsKeyPressed(Key.ControlRight);
		var shift = keyboard.IsKeyPressed(Key.ShiftLeft)    || keyboard.IsKeyPressed(Key.ShiftRight);
		var alt   = keyboard.IsKeyPressed(Key.AltLeft)      || keyboard.IsKeyPressed(Key.AltRight);

		// Ctrl+V is handled here and never reaches KeyPress, and it starts no repeat. An empty
		// clipboard does nothing.
		if (ctrl && key == Key.V)
		{
			var text = TextCopy.ClipboardService.GetText();
			if (!string.IsNullOrEmpty(text))
				uiEngine_Platform.Paste(text);
			return;
		}

		// The character is 0 here, because text arrives separately through KeyChar.
		var keyInfo = new uiKeyInfo(
			(char)0,
			TranslateKey(key),
			ctrl, shift, alt);
		uiEngine_Platform.KeyPress(keyInfo);

		// Track key for repeat if it's a navigation key
		if (IsRepeatableKey(key))
		{
			// A new repeatable key replaces the old one. A non-repeatable key leaves any current
			// repeat running.
			_repeatKey = key;
			_repeatKeyInfo = keyInfo;
			_repeatStartMs = _stopwatch.ElapsedMilliseconds;
			_lastRepeatMs = _repeatStartMs;
		}
	}

	private void Keyboard_KeyUp(IKeyboard keyboard, Key key, int scancode)
	{
		// Only releasing the key that is currently repeating stops the repeat.
		if (_repeatKey == key)
			_repeatKey = null;
	}

	private void Keyboard_KeyChar(IKeyboard keyboard, char character)
	{
		// Stop repeating whenever a character is typed — the user is entering text,
		// not holding a navigation key. This prevents the previous key's repeat from
		// firing into a TextBox after focus moved there.
		_repeatKey = null;

		// Modifiers are always reported as false for typed characters.
		var keyInfo = new uiKeyInfo(character, uiKeys.None, false, false, false);
		uiEngine_Platform.KeyPress(keyInfo);
	}

	private static bool IsRepeatableKey(Key key)
	{
		return key switch
		{
			// Navigation keys (arrows)
			Key.Left or Key.Right or Key.Up or Key.Down => true,
			// Page navigation
			Key.PageUp or Key.PageDown => true,
			// Jump
			Key.Home or Key.End => true,
			// Editing
			Key.Delete or Key.Backspace => true,
			_ => false
		};
	}

	private void ProcessKeyRepeat()
	{
		if (_repeatKey == null) return;

		var now = _stopwatch.ElapsedMilliseconds;

		// Wait for initial delay before starting repeat
		if (now - _repeatStartMs < REPEAT_DELAY_MS)
			return;

		// Send repeat at regular intervals
		if (now - _lastRepeatMs >= REPEAT_RATE_MS)
		{
			// The saved keyInfo is sent again, with its modifiers as they were at the first press.
			uiEngine_Platform.KeyPress(_repeatKeyInfo);
			_lastRepeatMs = now;
		}
	}

	private void Mouse_MouseDown(IMouse mouse, MouseButton button)
	{
		var source = TranslateMouseButton(button);
		// The button enum value is used as the touch id, so press, move and release for one button
		// match up.
		uiEngine_Platform.Touch(
			(long)button,
			uiTouchAction.Press,
			source,
			new SkiaSharp.SKPoint(mouse.Position.X, mouse.Position.Y),
			_stopwatch.ElapsedMilliseconds);
	}

	private void Mouse_MouseUp(IMouse mouse, MouseButton button)
	{
		var source = TranslateMouseButton(button);
		uiEngine_Platform.Touch(
			(long)button,
			uiTouchAction.Release,
			source,
			new SkiaSharp.SKPoint(mouse.Position.X, mouse.Position.Y),
			_stopwatch.ElapsedMilliseconds);
	}

	private void Mouse_MouseMove(IMouse mouse, Vector2 position)
	{
		// Check which button is pressed for source
		var source = uiTouchSource.None;
		long id = 0;
		// Only one button is reported while moving, with Left first, then Right, then Middle. With
		// no button down, id 0 and source None mean hover.
		if (mouse.IsButtonPressed(MouseButton.Left))
		{ source = uiTouchSource.MouseLeft; id = (long)MouseButton.Left; }
		else if (mouse.IsButtonPressed(MouseButton.Right))
		{ source = uiTouchSource.MouseRight; id = (long)MouseButton.Right; }
		else if (mouse.IsButtonPressed(MouseButton.Middle))
		{ source = uiTouchSource.MouseMiddle; id = (long)MouseButton.Middle; }

		uiEngine_Platform.Touch(
			id,
			uiTouchAction.Move,
			source,
			new SkiaSharp.SKPoint(position.X, position.Y),
			_stopwatch.ElapsedMilliseconds);
	}

	private void Mouse_Scroll(IMouse mouse, ScrollWheel scroll)
	{
		// Scales by 120, one classic wheel notch. For example, Y = 1.0 gives 120, and fractional
		// touchpad deltas under about 0.0083 round to 0.
		uiEngine_Platform.Scroll((int)(scroll.Y * 120));
	}

	private static uiTouchSource TranslateMouseButton(MouseButton button)
	{
		return button switch
		{
			MouseButton.Left => uiTouchSource.MouseLeft,
			MouseButton.Right => uiTouchSource.MouseRight,
			MouseButton.Middle => uiTouchSource.MouseMiddle,
			MouseButton.Button4 => uiTouchSource.MouseButton4,
			MouseButton.Button5 => uiTouchSource.MouseButton5,
			_ => uiTouchSource.Mouse
		};
	}

	/// <summary>
	/// Keys that are not listed map to None, but are still sent as a KeyPress.
	/// </summary>
	private static uiKeys TranslateKey(Key key)
	{
		return key switch
		{
			Key.Enter => uiKeys.Enter,
			Key.Escape => uiKeys.Esc,
			Key.Backspace => uiKeys.Backspace,
			Key.Left => uiKeys.Left,
			Key.Right => uiKeys.Right,
			Key.Up => uiKeys.Up,
			Key.Down => uiKeys.Down,
			Key.PageUp => uiKeys.PageUp,
			Key.PageDown => uiKeys.PageDown,
			Key.Delete => uiKeys.Del,
			Key.Tab => uiKeys.Tab,
			Key.Home => uiKeys.Home,
			Key.End => uiKeys.End,
			Key.A => uiKeys.A,
			Key.B => uiKeys.B,
			Key.C => uiKeys.C,
			Key.D => uiKeys.D,
			Key.E => uiKeys.E,
			Key.F => uiKeys.F,
			Key.G => uiKeys.G,
			Key.H => uiKeys.H,
			Key.I => uiKeys.I,
			Key.J => uiKeys.J,
			Key.K => uiKeys.K,
			Key.L => uiKeys.L,
			Key.M => uiKeys.M,
			Key.N => uiKeys.N,
			Key.O => uiKeys.O,
			Key.P => uiKeys.P,
			Key.Q => uiKeys.Q,
			Key.R => uiKeys.R,
			Key.S => uiKeys.S,
			Key.T => uiKeys.T,
			Key.U => uiKeys.U,
			Key.V => uiKeys.V,
			Key.W => uiKeys.W,
			Key.X => uiKeys.X,
			Key.Y => uiKeys.Y,
			Key.Z => uiKeys.Z,
			Key.F1 => uiKeys.F1,
			Key.F2 => uiKeys.F2,
			Key.F3 => uiKeys.F3,
			Key.F4 => uiKeys.F4,
			Key.F5 => uiKeys.F5,
			Key.F6 => uiKeys.F6,
			Key.F7 => uiKeys.F7,
			Key.F8 => uiKeys.F8,
			Key.F9 => uiKeys.F9,
			Key.F10 => uiKeys.F10,
			Key.F11 => uiKeys.F11,
			Key.F12 => uiKeys.F12,
			Key.NumLock => uiKeys.NumLock,
			Key.Keypad0 => uiKeys.NumPad0,
			Key.Keypad1 => uiKeys.NumPad1,
			Key.Keypad2 => uiKeys.NumPad2,
			Key.Keypad3 => uiKeys.NumPad3,
			Key.Keypad4 => uiKeys.NumPad4,
			Key.Keypad5 => uiKeys.NumPad5,
			Key.Keypad6 => uiKeys.NumPad6,
			Key.Keypad7 => uiKeys.NumPad7,
			Key.Keypad8 => uiKeys.NumPad8,
			Key.Keypad9 => uiKeys.NumPad9,
			Key.KeypadEnter => uiKeys.NumEnter,
			Key.KeypadAdd => uiKeys.NumAdd,
			Key.KeypadSubtract => uiKeys.NumSubstract,
			Key.KeypadMultiply => uiKeys.NumMultiply,
			Key.KeypadDivide => uiKeys.NumDevide,
			Key.KeypadDecimal => uiKeys.NumDecimal,
			_ => uiKeys.None
		};
	}

	public void Dispose()
	{
		// Window_Closing may already have freed the surface, context and input. The null checks
		// make freeing them again harmless.
		if (_disposed)
			return;

		_disposed = true;

		_surface?.Dispose();
		_surface = null;
		_renderTarget?.Dispose();
		_renderTarget = null;
		_grContext?.Dispose();
		_grContext = null;
		_glInterface?.Dispose();
		_glInterface = null;
		_input?.Dispose();
		_input = null;
	}
}
