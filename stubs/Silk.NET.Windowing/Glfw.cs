// Small working replacement for Silk.NET.Windowing/Input: P/Invoke declarations of Debian's GLFW 3.3 (libglfw.so.3).
using System;
using System.Runtime.InteropServices;

namespace Silk.NET.Windowing
{
    internal static unsafe class Glfw
    {
        private const string L = "libglfw.so.3";

        public const int CONTEXT_VERSION_MAJOR = 0x22002, CONTEXT_VERSION_MINOR = 0x22003, OPENGL_PROFILE = 0x22008,
                         OPENGL_CORE_PROFILE = 0x32001, STENCIL_BITS = 0x21006, RED_BITS = 0x21001, GREEN_BITS = 0x21002,
                         BLUE_BITS = 0x21003, ALPHA_BITS = 0x21004, MAXIMIZED = 0x20008;
        public const int PRESS = 1, RELEASE = 0, REPEAT = 2;

        [StructLayout(LayoutKind.Sequential)]
        public struct VidMode { public int Width, Height, RedBits, GreenBits, BlueBits, RefreshRate; }

        [StructLayout(LayoutKind.Sequential)]
        public struct Image { public int Width, Height; public byte* Pixels; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void ErrorFn(int code, IntPtr desc);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void CursorFn(IntPtr w, double x, double y);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void ButtonFn(IntPtr w, int button, int action, int mods);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void KeyFn(IntPtr w, int key, int scancode, int action, int mods);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void CharFn(IntPtr w, uint codepoint);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void SizeFn(IntPtr w, int width, int height);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void CloseFn(IntPtr w);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void ScrollFn(IntPtr w, double x, double y);

        [DllImport(L)] public static extern int glfwInit();
        [DllImport(L)] public static extern void glfwTerminate();
        [DllImport(L)] public static extern IntPtr glfwSetErrorCallback(ErrorFn cb);
        [DllImport(L)] public static extern void glfwWindowHint(int hint, int value);
        [DllImport(L)] public static extern IntPtr glfwCreateWindow(int w, int h, [MarshalAs(UnmanagedType.LPUTF8Str)] string title, IntPtr monitor, IntPtr share);
        [DllImport(L)] public static extern void glfwDestroyWindow(IntPtr w);
        [DllImport(L)] public static extern void glfwMakeContextCurrent(IntPtr w);
        [DllImport(L)] public static extern void glfwSwapInterval(int interval);
        [DllImport(L)] public static extern IntPtr glfwGetProcAddress([MarshalAs(UnmanagedType.LPUTF8Str)] string name);
        [DllImport(L)] public static extern void glfwSwapBuffers(IntPtr w);
        [DllImport(L)] public static extern void glfwPollEvents();
        [DllImport(L)] public static extern int glfwWindowShouldClose(IntPtr w);
        [DllImport(L)] public static extern void glfwSetWindowShouldClose(IntPtr w, int value);
        [DllImport(L)] public static extern void glfwGetWindowSize(IntPtr w, out int width, out int height);
        [DllImport(L)] public static extern void glfwGetFramebufferSize(IntPtr w, out int width, out int height);
        [DllImport(L)] public static extern void glfwSetWindowTitle(IntPtr w, [MarshalAs(UnmanagedType.LPUTF8Str)] string title);
        [DllImport(L)] public static extern void glfwSetWindowIcon(IntPtr w, int count, Image* images);
        [DllImport(L)] public static extern IntPtr glfwGetPrimaryMonitor();
        [DllImport(L)] public static extern VidMode* glfwGetVideoMode(IntPtr monitor);
        [DllImport(L)] public static extern int glfwGetKey(IntPtr w, int key);
        [DllImport(L)] public static extern int glfwGetMouseButton(IntPtr w, int button);
        [DllImport(L)] public static extern void glfwGetCursorPos(IntPtr w, out double x, out double y);
        [DllImport(L)] public static extern IntPtr glfwSetCursorPosCallback(IntPtr w, CursorFn cb);
        [DllImport(L)] public static extern IntPtr glfwSetMouseButtonCallback(IntPtr w, ButtonFn cb);
        [DllImport(L)] public static extern IntPtr glfwSetKeyCallback(IntPtr w, KeyFn cb);
        [DllImport(L)] public static extern IntPtr glfwSetCharCallback(IntPtr w, CharFn cb);
        [DllImport(L)] public static extern IntPtr glfwSetScrollCallback(IntPtr w, ScrollFn cb);
        [DllImport(L)] public static extern IntPtr glfwSetWindowSizeCallback(IntPtr w, SizeFn cb);
        [DllImport(L)] public static extern IntPtr glfwSetWindowCloseCallback(IntPtr w, CloseFn cb);
    }
}
