/*
 * Focus stages of a shade: Init, Focusing and Focused.
 */
namespace BB.MonosyneExt.Scene.Focus
{
    public enum ShadeFocusState
    {
        Init,
        Focusing,
        Focused
    }
}
