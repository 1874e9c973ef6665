// Small working replacement for Silk.NET.Windowing: one GLFW window with an OpenGL 3.3 core context (see Glfw.cs).
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Silk.NET.Core;
using Silk.NET.Maths;

namespace Silk.NET.Windowing
{
    public enum WindowState
    {
        Normal,
        Minimized,
        Maximized,
        Fullscreen
    }

    public struct WindowOptions
    {
        public Vector2D<int> Size;
        public string Title;
        public WindowState WindowState;
        public bool VSync;
        public int? PreferredStencilBufferBits;
        public Vector4D<int>? PreferredBitDepth;
        public bool ShouldSwapAutomatically;

        public static WindowOptions Default => new WindowOptions
        {
            Size = new Vector2D<int>(1280, 720),
            Title = "Silk.NET Window",
            WindowState = WindowState.Normal,
            VSync = true,
            ShouldSwapAutomatically = true
        };
    }

    /// <summary>The OpenGL context of a window.</summary>
    public interface IGLContext
    {
        nint Handle { get; }
        nint GetProcAddress(string proc, int? slot = null);
        void MakeCurrent();
        void SwapBuffers();
    }

    public interface IWindow : IDisposable
    {
        event Action Load;
        /// <summary>
        /// No Update event is declared: Silk.NET's window raises Update as well as Render on each
        /// pass of its loop, while this stub's Run raises only Render.
        /// </summary>
        event Action<double> Render;
        event Action<Vector2D<int>> Resize;
        event Action Closing;

        Vector2D<int> Size { get; }
        Vector2D<int> FramebufferSize { get; }
        string Title { get; set; }
        bool IsClosing { get; }
        IGLContext GLContext { get; }
        nint Handle { get; }

        void Run();
        void Close();
        void SwapBuffers();
        void SetWindowIcon(ReadOnlySpan<RawImage> icons);
    }

    public static class Window
    {
        public static IWindow Create(WindowOptions options) => new GlfwWindow(options);
    }

    internal sealed unsafe class GlfwWindow : IWindow, IGLContext
    {
        private WindowOptions options;
        private IntPtr handle;
        private bool closing;
        private bool disposed;

        // Kept in fields so the GC never collects a delegate native GLFW still points at.
        private static Glfw.ErrorFn errorFn;
        private Glfw.SizeFn sizeFn;
        private Glfw.CloseFn closeFn;
        internal Glfw.KeyFn KeyFn;
        internal Glfw.CharFn CharFn;
        internal Glfw.ButtonFn ButtonFn;
        internal Glfw.CursorFn CursorFn;
        internal Glfw.ScrollFn ScrollFn;

        public GlfwWindow(WindowOptions options) { this.options = options; }

        public event Action Load;
        public event Action<double> Render;
        public event Action<Vector2D<int>> Resize;
        public event Action Closing;

        public nint Handle => handle;
        public IGLContext GLContext => this;
        public bool IsClosing => closing || (handle != IntPtr.Zero && Glfw.glfwWindowShouldClose(handle) != 0);

        public string Title
        {
            get => options.Title;
            set { options.Title = value; if (handle != IntPtr.Zero) Glfw.glfwSetWindowTitle(handle, value ?? ""); }
        }

        public Vector2D<int> Size
        {
            get
            {
                if (handle == IntPtr.Zero) return options.Size;
                Glfw.glfwGetWindowSize(handle, out int w, out int h);
                return new Vector2D<int>(w, h);
            }
        }

        public Vector2D<int> FramebufferSize
        {
            get
            {
                if (handle == IntPtr.Zero) return options.Size;
                Glfw.glfwGetFramebufferSize(handle, out int w, out int h);
                return new Vector2D<int>(w, h);
            }
        }

        private void Create()
        {
            Glfw.glfwSetErrorCallback(errorFn ??= (c, d) => Console.Error.WriteLine($"GLFW error 0x{c:X}: {Marshal.PtrToStringUTF8(d)}"));
            if (Glfw.glfwInit() == 0) throw new InvalidOperationException("GLFW could not be initialised (no display?).");

            Glfw.glfwWindowHint(Glfw.CONTEXT_VERSION_MAJOR, 3);
            Glfw.glfwWindowHint(Glfw.CONTEXT_VERSION_MINOR, 3);
            Glfw.glfwWindowHint(Glfw.OPENGL_PROFILE, Glfw.OPENGL_CORE_PROFILE);
            Glfw.glfwWindowHint(Glfw.STENCIL_BITS, options.PreferredStencilBufferBits ?? 8);
            if (options.PreferredBitDepth is Vector4D<int> bits)
            {
                Glfw.glfwWindowHint(Glfw.RED_BITS, bits.X);
                Glfw.glfwWindowHint(Glfw.GREEN_BITS, bits.Y);
                Glfw.glfwWindowHint(Glfw.BLUE_BITS, bits.Z);
                Glfw.glfwWindowHint(Glfw.ALPHA_BITS, bits.W);
            }
            // Only Maximized and Fullscreen change how the window is created. Minimized opens a
            // normal window in this stub, while Silk.NET's GLFW window iconifies it.
            Glfw.glfwWindowHint(Glfw.MAXIMIZED, options.WindowState == WindowState.Maximized ? 1 : 0);

            int width = options.Size.X, height = options.Size.Y;
            IntPtr monitor = IntPtr.Zero;
            if (options.WindowState == WindowState.Fullscreen)
            {
                monitor = Glfw.glfwGetPrimaryMonitor();
                Glfw.VidMode* mode = monitor != IntPtr.Zero ? Glfw.glfwGetVideoMode(monitor) : null;
                if (mode != null) { width = mode->Width; height = mode->Height; }
            }

            handle = Glfw.glfwCreateWindow(width, height, options.Title ?? "", monitor, IntPtr.Zero);
            if (handle == IntPtr.Zero)
            {
                Glfw.glfwTerminate();
                throw new InvalidOperationException("GLFW could not create the window.");
            }
            Glfw.glfwMakeContextCurrent(handle);
            Glfw.glfwSwapInterval(options.VSync ? 1 : 0);

            Glfw.glfwSetWindowSizeCallback(handle, sizeFn = (w, fw, fh) => Resize?.Invoke(new Vector2D<int>(fw, fh)));
            Glfw.glfwSetWindowCloseCallback(handle, closeFn = w => closing = true);
        }

        /// <summary>Opens the window, raises Load, then Render once per loop until the window is closed, then Closing.</summary>
        public void Run()
        {
            if (handle == IntPtr.Zero) Create();
            Load?.Invoke();
            var sw = Stopwatch.StartNew();
            double last = 0;
            while (!IsClosing)
            {
                Glfw.glfwPollEvents();
                if (IsClosing) break;
                double now = sw.Elapsed.TotalSeconds;
                Render?.Invoke(now - last);
                last = now;
                if (options.ShouldSwapAutomatically) SwapBuffers();
            }
            closing = true;
            Closing?.Invoke();
            Dispose();
        }

        public void Close()
        {
            closing = true;
            if (handle != IntPtr.Zero) Glfw.glfwSetWindowShouldClose(handle, 1);
        }

        public void SwapBuffers()
        {
            if (handle != IntPtr.Zero) Glfw.glfwSwapBuffers(handle);
        }

        public void MakeCurrent()
        {
            if (handle != IntPtr.Zero) Glfw.glfwMakeContextCurrent(handle);
        }

        public nint GetProcAddress(string proc, int? slot = null) => Glfw.glfwGetProcAddress(proc);

        public void SetWindowIcon(ReadOnlySpan<RawImage> icons)
        {
            if (handle == IntPtr.Zero || icons.Length == 0) return;
            var images = new Glfw.Image[icons.Length];
            var pins = new GCHandle[icons.Length];
            try
            {
                for (int i = 0; i < icons.Length; i++)
                {
                    byte[] pixels = icons[i].Pixels.ToArray();
                    pins[i] = GCHandle.Alloc(pixels, GCHandleType.Pinned);
                    images[i] = new Glfw.Image { Width = icons[i].Width, Height = icons[i].Height, Pixels = (byte*)pins[i].AddrOfPinnedObject() };
                }
                fixed (Glfw.Image* p = images) Glfw.glfwSetWindowIcon(handle, images.Length, p);
            }
            finally
            {
                foreach (var pin in pins) if (pin.IsAllocated) pin.Free();
            }
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (handle != IntPtr.Zero)
            {
                Glfw.glfwDestroyWindow(handle);
                handle = IntPtr.Zero;
                Glfw.glfwTerminate();
            }
        }
    }
}
