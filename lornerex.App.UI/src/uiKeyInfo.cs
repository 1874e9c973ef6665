/*
 * Immutable record of one key press: the typed character, the key code and the Ctrl, Shift and Alt
 * flags, with helpers for Enter, Escape and typed characters.
 */
namespace lornerex.App.UI;

public class uiKeyInfo {
    public char Key { get; }
    public uiKeys KeyCode { get; }
    public bool IsCtrl { get; }
    public bool IsShift { get; }
    public bool IsAlt { get; }

    /// <summary>
    /// Ctrl or Shift rules Enter out, but Alt does not. Otherwise a '\r' character or either Enter
    /// key code counts.
    /// </summary>
    public bool IsEnter { get{
            if(IsCtrl) return false;
            if(IsShift) return false;
            if (Key == '\r') return true;
            if (KeyCode == uiKeys.Enter) return true;
            if (KeyCode == uiKeys.NumEnter) return true;
            return false;
    } }

    public bool IsEscape { get { return KeyCode == uiKeys.Escape; } }

    /// <summary>
    /// '\0' marks a press with no character, as sent for bare key codes.
    /// </summary>
    public bool ValidCharacter { get {
            return Key != '\0';
    } }

    public uiKeyInfo(char key, uiKeys keyCode, bool ctrl, bool shift, bool alt) {
        Key = key;
        KeyCode = keyCode;
        IsCtrl = ctrl;
        IsShift = shift;
        IsAlt = alt;
    }
}
