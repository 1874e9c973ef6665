/*
 * uiInputTextSetup is a fluent helper whose methods pass settings to a uiInputText and return
 * itself, and it converts implicitly back to the input. uiInputText wraps a uiTextInput edit area
 * and keeps a committed string apart from the live text. Each edit only refreshes the validity
 * marker, focus loss or Enter copies the text into the committed value and reports it through
 * OnUserCommit, and Escape goes to the base RevertToCommitted. Most properties pass through to the
 * inner text input and return defaults while it does not exist.
 */
using lornerex.App;

namespace lornerex.App.UI
{
  /// <summary>
  /// Setup pro uiInputText.
  /// </summary>
  public class uiInputTextSetup : uiInputBaseSetup<uiInputTextSetup>
  {
    private uiInputText textInput;

    public uiInputTextSetup(uiInputText input) : base(input)
    {
      textInput = input;
    }

    /// <summary>
    /// The implicit conversion lets a setup chain be used directly wherever a uiInputText is
    /// expected.
    /// </summary>
    public static implicit operator uiInputText(uiInputTextSetup s)
    {
      return s.textInput;
    }

    public uiInputTextSetup Value(string value)
    {
      textInput.Value = value ?? string.Empty;
      return this;
    }

    public uiInputTextSetup Hint(string? value)
    {
      textInput.Hint = value;
      return this;
    }

    public uiInputTextSetup Password(bool password = true)
    {
      textInput.IsPassword = password;
      return this;
    }

    public uiInputTextSetup Multiline(bool multiline = true)
    {
      textInput.IsMultiline = multiline;
      return this;
    }

    public uiInputTextSetup MaxLength(int length)
    {
      textInput.MaxLength = length;
      return this;
    }

    /// <summary>
    /// Alignment is applied only when the edit area exists, and otherwise the call does nothing.
    /// </summary>
    public uiInputTextSetup ContentAlignH(uiTextAlign align)
    {
      if (textInput.TextInput != null)
        textInput.TextInput.ContentHAlign = align;
      return this;
    }

    public uiInputTextSetup ContentAlignV(uiTextAlign align)
    {
      if (textInput.TextInput != null)
        textInput.TextInput.ContentVAlign = align;
      return this;
    }
  }

  /// <summary>
  /// Zobrazuje editovatelné pole s textem.
  /// </summary>
  [dataComponent("InputText", "")]
  public class uiInputText : uiInputBase
  {
    // committed value
    private string committedValue = string.Empty;

    public uiInputText(string? classes = null, uiStyle? style = null)
      : base(classes, style)
    {
      // Setup is created before Style.Apply runs, so it exists for any code called during styling.
      Setup = new uiInputTextSetup(this);
      Style.Apply(this, classes);
    }

    public uiInputTextSetup Setup { get; private set; }

    /// <summary>
    /// Komponenta pro zadávání textu.
    /// </summary>
    public uiTextInput? TextInput => (uiTextInput?)EditArea;

    /// <summary>
    /// Vytvoří pole text-inputu.
    /// </summary>
    protected override uiObject? CreateEditArea()
    {
      return this.Add<uiTextInput>(o =>
      {
        o.Setup
          .Width_ContentOrFit()
          .Height_Content();

        o.OnTextChanged += _ => OnInnerTextChanged();
        o.OnFocusLost += _ => OnInnerCommit();
        o.OnEnter += _ => OnInnerCommit();
        o.OnEscape += _ => RevertToCommitted();
      });
    }

    /// <summary>
    /// Text komponenty / načtení a nastavení textu.
    /// </summary>
    public string Value {
      get => committedValue;
      set
      {
        // Null becomes an empty string, so committedValue is never null.
        var v = value ?? string.Empty;
        committedValue = v;

        if (TextInput != null) TextInput.Text = v;

        // OnProgrammaticSet is used for values set from code, unlike OnInnerCommit, which reports
        // through OnUserCommit.
        OnProgrammaticSet(v);
        SyncIsValidVisual();
      }
    }

    /// <summary>
    /// Vrátí potvrzenou textovou hodnotu.
    /// </summary>
    public override object? GetValue()
    {
      return committedValue;
    }

    /// <summary>
    /// Převede hodnotu na text a nastaví ji do komponenty.
    /// </summary>
    public override void SetValue(object? value)
    {
      // Null becomes an empty string and other objects use ToString, so 42 is stored as "42".
      string? sv = value != null ? value.ToString() : null;
      if (sv == null) sv = string.Empty;
      Value = sv!;
    }

    /// <summary>
    /// Nápovědní text pro zadávání hodnoty.
    /// </summary>
    public string Hint {
      // No field backs Hint, so a hint set before the edit area exists is not kept.
      get => TextInput?.TextHint ?? string.Empty;
      set
      {
        if (TextInput != null)
          TextInput.TextHint = value;
      }
    }

    /// <summary>
    /// Zobrazení textu jako tečky.
    /// </summary>
    public bool IsPassword {
      get => TextInput?.IsPassword ?? false;
      set
      {
        if (TextInput != null)
          TextInput.IsPassword = value;
      }
    }

    /// <summary>
    /// Zdali se jedná o textovou oblast s více řádky.
    /// </summary>
    public bool IsMultiline {
      get => TextInput?.IsMultiline ?? false;
      set
      {
        if (TextInput != null)
          TextInput.IsMultiline = value;
      }
    }

    /// <summary>
    /// Maximální délka textu v rámci této komponenty.
    /// </summary>
    public int MaxLength {
      // Without an edit area this reports 0 and ignores assignments.
      get => TextInput?.MaxLength ?? 0;
      set
      {
        if (TextInput != null)
          TextInput.MaxLength = value;
      }
    }

    public override bool IsReadOnly {
      get => base.IsReadOnly;
      set
      {
        base.IsReadOnly = value;
        if (TextInput != null) TextInput.IsReadOnly = value;
      }
    }

    private void OnInnerTextChanged()
    {
      if (TextInput == null) return;
      // Live validation checks the raw text without committing it.
      TextInput.IsValid = ValidateCandidate(TextInput.Text, out _);
    }

    private void OnInnerCommit()
    {
      if (TextInput == null) return;
      // Commit takes the text without checking it and raises OnUserCommit on every focus loss or
      // Enter, even when the text has not changed; validity is shown only through the marker.
      committedValue = TextInput.Text;
      OnUserCommit(committedValue);
      SyncIsValidVisual();
    }

    private void SyncIsValidVisual()
    {
      // The marker mirrors the base IsValid, which the base class updates and then signals through
      // OnIsValidChanged.
      if (TextInput != null) TextInput.IsValid = IsValid;
    }

    protected override void OnIsValidChanged()
    {
      SyncIsValidVisual();
    }
  }
}
