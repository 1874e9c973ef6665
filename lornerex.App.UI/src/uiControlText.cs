/*
 * Provides a text entry control and its fluent builder. uiControlText adds a uiInputText child in
 * CreateInput and forwards the value, hint, maximum length, password and multiline settings to it,
 * returning empty or false defaults when no child exists. uiControlTextSetup sets one property per
 * call and returns itself for chaining. Its localized Hint overload hands the assignment to
 * LocBind instead of setting the text once.
 */
using lornerex.App.Localization;

namespace lornerex.App.UI;

public class uiControlTextSetup : uiControlBaseSetup<uiControlTextSetup>
{
    private readonly uiControlText textControl;

    public uiControlTextSetup(uiControlText control) : base(control)
    {
        textControl = control;
    }

    public static implicit operator uiControlText(uiControlTextSetup s) => s.textControl;

    public uiControlTextSetup Value(string value)
    {
        textControl.Value = value;
        return this;
    }

    public uiControlTextSetup Hint(string value)
    {
        textControl.Hint = value;
        return this;
    }

    /// <summary>
    /// Sets the hint using a bbLoc localized string.
    /// The hint is updated automatically when the language changes.
    /// </summary>
    public uiControlTextSetup Hint(bbLoc loc)
    {
        // The lambda captures textControl and writes whatever string LocBind supplies, so the hint
        // text is not computed here.
        textControl.LocBind(loc, s => textControl.Hint = s);
        return this;
    }

    public uiControlTextSetup MaxLength(int value)
    {
        textControl.MaxLength = value;
        return this;
    }

    public uiControlTextSetup Password(bool value = true)
    {
        textControl.IsPassword = value;
        return this;
    }

    public uiControlTextSetup Multiline(bool value = true)
    {
        textControl.IsMultiline = value;
        return this;
    }

    public uiControlTextSetup OnChanged(Action<uiControlText> handler)
    {
        // Each call adds a further subscription, with the sender cast to uiControlText.
        textControl.OnValueChanged += uiCtrl => handler((uiControlText)uiCtrl);
        return this;
    }
}

[dataComponent("ControlText")]
public class uiControlText : uiControlBase
{
    public uiControlText(string classes = null, uiStyle style = null) : base(classes, style)
    {
        Setup = new uiControlTextSetup(this);
        Style.Apply(this, classes);
    }

    public uiControlTextSetup Setup { get; private set; }

    /// <summary>
    /// Null when Input is null, and an Input of another type makes the cast throw.
    /// </summary>
    public uiInputText TextInput => (uiInputText)Input;

    protected override uiInputBase CreateInput()
    {
        return this.Add<uiInputText>(o => o.Setup.Width_ContentOrFit().Height_Content());
    }

    /// <summary>The text entered (the same as <see cref="Value"/>).</summary>
    public string Text { get => Value; set => Value = value; }

    /// <summary>The editor is taken out of its parent.</summary>
    public void Dispose() => Remove();

    public string Value
    {
        get => TextInput?.Value ?? string.Empty;
        // Null is stored as an empty string, so setting null and then reading Value gives an empty
        // string, never null.
        set { if (TextInput != null) TextInput.Value = value ?? string.Empty; }
    }

    public string Hint
    {
        get => TextInput?.Hint ?? string.Empty;
        set { if (TextInput != null) TextInput.Hint = value; }
    }

    public int MaxLength
    {
        // Reads 0 while no input exists; what 0 means as a limit is left to uiInputText.
        get => TextInput?.MaxLength ?? 0;
        set { if (TextInput != null) TextInput.MaxLength = value; }
    }

    public bool IsPassword
    {
        get => TextInput?.IsPassword ?? false;
        set { if (TextInput != null) TextInput.IsPassword = value; }
    }

    public bool IsMultiline
    {
        get => TextInput?.IsMultiline ?? false;
        set { if (TextInput != null) TextInput.IsMultiline = value; }
    }
}
