/*
 * Declares the input vocabulary shared by the host and the controls: a listener interface for
 * touch, scroll and key input, the touch phases and sources, and the key codes. Alias names share
 * the value of the member they name, so they compare equal and cannot be separate cases in one
 * switch.
 */
using SkiaSharp;


namespace lornerex.App.UI;



internal interface uiAppInputListener_ths
{
    public void     Touch_ths(long touchID, uiTouchAction action, uiTouchSource source, SKPoint location, long msTime);
    public void     Scroll_ths(int delta);
    public void     KeyPress_ths(uiKeyInfo keyInfo);
}







public enum uiTouchAction
{
    Pressed,
    Moved,
    Released,

    // Names used by the desktop window, same values.
    Press = Pressed,
    Move = Moved,
    Release = Released,
}


public enum uiTouchSource
{
    CursorMove,
    Finger,
    MouseLeft,
    MouseRight,
    MouseMid,
    MouseForward,
    MouseBack,
    Keyboard,

    // Names used by the desktop window and the controls.
    None,
    Mouse,
    Wheel,
    MouseMove = CursorMove,
    Key = Keyboard,
    MouseMiddle = MouseMid,
    Mouse_Right = MouseRight,
    /// <summary>
    /// MouseButton4 maps to MouseBack and MouseButton5 to MouseForward.
    /// </summary>
    MouseButton4 = MouseBack,
    MouseButton5 = MouseForward,
}






public enum uiKeys
{
    None,
    Back,
    Escape,

    /// <summary>
    /// Values follow declaration order, so inserting a key renumbers every later one; the engine
    /// watches F1 for the system dialog sequence.
    /// </summary>
    F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,

    PrintScreen, ScrollLock, Pause,

    // Row 1 — Digits
    Grave,
    N1, N2, N3, N4, N5, N6, N7, N8, N9, N0,
    Minus, Equals, Backspace,

    Tab, Q, W, E, R, T, Y, U, I, O, P,
    LeftBracket, RightBracket, Enter,

    CapsLock, A, S, D, F, G, H, J, K, L,
    Semicolon, Apostrophe, Backslash,

    LeftShift, Z, X, C, V, B, N, M, Comma, Divide, RightShift,

    LeftControl, Windows, LeftAlt, Space, RightAlt, Function, Menu, RightControl,

    Insert, Home, PageUp,
    Delete, End, PageDown,

    Left, Up, Down, Right,

    NumLock, NumDivide, NumMultiply, NumMinus, NumAdd, NumEnter, NumDot,
    Num0, Num1, Num2, Num3, Num4, Num5, Num6, Num7, Num8, Num9,

    // Names used by the desktop window, same values.
    Esc = Escape, Del = Delete,
    NumPad0 = Num0, NumPad1 = Num1, NumPad2 = Num2, NumPad3 = Num3, NumPad4 = Num4,
    NumPad5 = Num5, NumPad6 = Num6, NumPad7 = Num7, NumPad8 = Num8, NumPad9 = Num9,
    NumSubstract = NumMinus, NumDevide = NumDivide, NumDecimal = NumDot,
}
