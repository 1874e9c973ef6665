// Small working replacement for Silk.NET.Input: keyboard and mouse of a GLFW window (see Windowing.cs).
using System;
using System.Collections.Generic;
using System.Numerics;
using Silk.NET.Windowing;

namespace Silk.NET.Input
{
    /// <summary>Keys, numbered as GLFW numbers them.</summary>
    public enum Key
    {
        Unknown = -1,
        Space = 32, Apostrophe = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Number0 = 48, Number1, Number2, Number3, Number4, Number5, Number6, Number7, Number8, Number9,
        Semicolon = 59, Equal = 61,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftBracket = 91, BackSlash = 92, RightBracket = 93, GraveAccent = 96,
        Escape = 256, Enter, Tab, Backspace, Insert, Delete, Right, Left, Down, Up, PageUp, PageDown, Home, End,
        CapsLock = 280, ScrollLock, NumLock, PrintScreen, Pause,
        /// <summary>
        /// Only F1 to F12 are named here, while Silk.NET's Key also names F13 to F25 (GLFW 302 to
        /// 314); in this stub those keys still reach the key callback, but as Key values with no
        /// name.
        /// </summary>
        F1 = 290, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Keypad0 = 320, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadDecimal = 330, KeypadDivide, KeypadMultiply, KeypadSubtract, KeypadAdd, KeypadEnter, KeypadEqual,
        ShiftLeft = 340, ControlLeft, AltLeft, SuperLeft, ShiftRight, ControlRight, AltRight, SuperRight, Menu
    }

    public enum MouseButton
    {
        Unknown = -1,
        Left = 0,
        Right = 1,
        Middle = 2,
        Button4 = 3,
        Button5 = 4
    }

    public struct ScrollWheel
    {
        public float X { get; }
        public float Y { get; }
        public ScrollWheel(float x, float y) { X = x; Y = y; }
    }

    public interface IKeyboard
    {
        event Action<IKeyboard, Key, int> KeyDown;
        event Action<IKeyboard, Key, int> KeyUp;
        event Action<IKeyboard, char> KeyChar;
        bool IsKeyPressed(Key key);
    }

    public interface IMouse
    {
        event Action<IMouse, MouseButton> MouseDown;
        event Action<IMouse, MouseButton> MouseUp;
        event Action<IMouse, Vector2> MouseMove;
        event Action<IMouse, ScrollWheel> Scroll;
        /// <summary>
        /// Position is read-only in this stub, while Silk.NET's IMouse also lets it be set to move
        /// the cursor.
        /// </summary>
        Vector2 Position { get; }
        bool IsButtonPressed(MouseButton button);
    }

    public interface IInputContext : IDisposable
    {
        IReadOnlyList<IKeyboard> Keyboards { get; }
        IReadOnlyList<IMouse> Mice { get; }
    }

    public static class InputWindowExtensions
    {
        /// <summary>Keyboard and mouse of the window; call after Load (the window must exist).</summary>
        public static IInputContext CreateInput(this IWindow window)
            => new GlfwInput((GlfwWindow)window);
    }

    internal sealed class GlfwInput : IInputContext, IKeyboard, IMouse
    {
        private readonly GlfwWindow window;
        private Vector2 position;

        public GlfwInput(GlfwWindow window)
        {
            this.window = window;
            IntPtr h = window.Handle;
            Silk.NET.Windowing.Glfw.glfwGetCursorPos(h, out double cx, out double cy);
            position = new Vector2((float)cx, (float)cy);

            Silk.NET.Windowing.Glfw.glfwSetKeyCallback(h, window.KeyFn = (w, key, scancode, action, mods) =>
            {
                // GLFW repeats are not passed on: the press and the release are.
                if (action == Silk.NET.Windowing.Glfw.PRESS) KeyDown?.Invoke(this, (Key)key, scancode);
                else if (action == Silk.NET.Windowing.Glfw.RELEASE) KeyUp?.Invoke(this, (Key)key, scancode);
            });
            Silk.NET.Windowing.Glfw.glfwSetCharCallback(h, window.CharFn = (w, codepoint) =>
            {
                foreach (char c in char.ConvertFromUtf32((int)codepoint)) KeyChar?.Invoke(this, c);
            });
            Silk.NET.Windowing.Glfw.glfwSetMouseButtonCallback(h, window.ButtonFn = (w, button, action, mods) =>
            {
                if (action == Silk.NET.Windowing.Glfw.PRESS) MouseDown?.Invoke(this, (MouseButton)button);
                else if (action == Silk.NET.Windowing.Glfw.RELEASE) MouseUp?.Invoke(this, (MouseButton)button);
            });
            Silk.NET.Windowing.Glfw.glfwSetCursorPosCallback(h, window.CursorFn = (w, x, y) =>
            {
                position = new Vector2((float)x, (float)y);
                MouseMove?.Invoke(this, position);
            });
            Silk.NET.Windowing.Glfw.glfwSetScrollCallback(h, window.ScrollFn = (w, x, y) => Scroll?.Invoke(this, new ScrollWheel((float)x, (float)y)));
        }

        public IReadOnlyList<IKeyboard> Keyboards => new IKeyboard[] { this };
        public IReadOnlyList<IMouse> Mice => new IMouse[] { this };

        public event Action<IKeyboard, Key, int> KeyDown;
        public event Action<IKeyboard, Key, int> KeyUp;
        public event Action<IKeyboard, char> KeyChar;
        public event Action<IMouse, MouseButton> MouseDown;
        public event Action<IMouse, MouseButton> MouseUp;
        public event Action<IMouse, Vector2> MouseMove;
        public event Action<IMouse, ScrollWheel> Scroll;

        public Vector2 Position => position;

        public bool IsKeyPressed(Key key)
            => key != Key.Unknown && window.Handle != IntPtr.Zero && Silk.NET.Windowing.Glfw.glfwGetKey(window.Handle, (int)key) == Silk.NET.Windowing.Glfw.PRESS;

        public bool IsButtonPressed(MouseButton button)
            => button != MouseButton.Unknown && window.Handle != IntPtr.Zero && Silk.NET.Windowing.Glfw.glfwGetMouseButton(window.Handle, (int)button) == Silk.NET.Windowing.Glfw.PRESS;

        public void Dispose()
        {
            KeyDown = null; KeyUp = null; KeyChar = null;
            MouseDown = null; MouseUp = null; MouseMove = null; Scroll = null;
        }
    }
}
