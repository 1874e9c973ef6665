/*
 * A numeric input field: a text edit area with minus and plus action buttons, holding a committed
 * decimal value apart from the text being typed. Keystrokes are filtered in OnInnerAcceptChar, and
 * each text change only updates the validity marker. Focus loss or Enter commits the text when
 * ParseNumber and ValidateCandidate accept it, while Escape goes back to the committed value
 * through RevertToCommitted. The buttons move the committed value by Step. Format settings redraw
 * the committed value with FormatNumber, and ParseNumber checks against that same formatted text
 * so that shown output parses back to the same number.
 */
using System;
using System.Globalization;

namespace lornerex.App.UI
{
  /// <summary>
  /// Zobrazuje editovatelné pole s formátovaným číslem / povolenými akcemi Navýš a Sniž.
  /// </summary>
  [dataComponent("InputNumber", "")]
  public class uiInputNumber : uiInputBase
  {
    private uiNumericType numberType = uiNumericType.Decimal;
    private decimal? minValue = null;
    private decimal? maxValue = null;
    public decimal Step { get; set; } = 1.0m;
    private int decimalPlaces = 2;
    private bool showGroupSeparator = false;
    private int zeroPadding = 0;
    private string hint = string.Empty;

    /// <summary>
    /// The last accepted value, where null means empty; Value and GetValue return this and never
    /// the text that is still being edited.
    /// </summary>
    private decimal? committedValue = null;

    public uiInputNumber(string? classes = null, uiStyle? style = null)
      : base(classes, style)
    {
      Setup = new uiInputNumberSetup(this);

      // Both buttons go straight to the click handlers, which change committedValue directly
      // instead of going through the text field.
      MinusButton = AddAction("−", null, (b) => OnMinusClick(b));
      MinusButton.RepeatMode = uiRepeatMode.Accelerating;

      PlusButton = AddAction("+", null, (b) => OnPlusClick(b));
      PlusButton.RepeatMode = uiRepeatMode.Accelerating;

      Style.Apply(this, classes);
    }

    public uiInputNumberSetup Setup { get; private set; }

    public uiTextInput? TextInput => (uiTextInput?)EditArea;

    protected override uiObject? CreateEditArea()
    {
      return this.Add<uiTextInput>(o => {
        o.Setup.Width_ContentOrFit().Height_Content();
        o.ContentHAlign = uiTextAlign.End;

        // OnAcceptChar runs before a typed character is inserted, so characters that are rejected
        // never reach OnInnerTextChanged.
        o.OnAcceptChar += OnInnerAcceptChar;
        o.OnTextChanged += _ => OnInnerTextChanged();
        o.OnFocusLost += _ => OnInnerCommit();
        o.OnEnter += _ => OnInnerCommit();
        o.OnEscape += _ => RevertToCommitted();
      });
    }

    public uiNumericType NumberType {
      get => numberType;
      set {
        if (numberType != value) {
          numberType = value;
          ReformatDisplay();
        }
      }
    }

    public decimal? MinValue {
      get => minValue;
      set {
        minValue = value;
        // The range is checked again against the current value only once the edit area exists, and
        // the marker is then refreshed from the base IsValid.
        if (TextInput != null) Validate();
        SyncIsValidVisual();
      }
    }

    public decimal? MaxValue {
      get => maxValue;
      set {
        maxValue = value;
        if (TextInput != null) Validate();
        SyncIsValidVisual();
      }
    }

    public int DecimalPlaces {
      get => decimalPlaces;
      set {
        // Out-of-range input is clamped, so 12 becomes 10 and -1 becomes 0; the display is redrawn
        // only when the clamped result differs.
        int clamped = Math.Clamp(value, 0, 10);
        if (decimalPlaces != clamped) {
          decimalPlaces = clamped;
          ReformatDisplay();
        }
      }
    }

    public bool ShowGroupSeparator {
      get => showGroupSeparator;
      set {
        if (showGroupSeparator != value) {
          showGroupSeparator = value;
          ReformatDisplay();
        }
      }
    }

    public int ZeroPadding {
      get => zeroPadding;
      set {
        // Negative padding counts as 0, which turns zero padding off in FormatNumber.
        int p = Math.Max(0, value);
        if (zeroPadding != p) {
          zeroPadding = p;
          ReformatDisplay();
        }
      }
    }

    public string Hint {
      get => hint;
      set {
        hint = value ?? string.Empty;
        if (TextInput != null) TextInput.TextHint = hint;
      }
    }

    public override bool IsReadOnly {
      get => base.IsReadOnly;
      set {
        base.IsReadOnly = value;
        if (TextInput != null) TextInput.IsReadOnly = value;
      }
    }

    public decimal? Value {
      get => committedValue;
      set {
        committedValue = value;
        // A value set from code is neither clamped nor range-checked here; it is written as
        // formatted text and reported through OnProgrammaticSet, not OnUserCommit.
        if (TextInput != null) TextInput.Text = FormatNumber(value);
        OnProgrammaticSet(value);
        SyncIsValidVisual();
      }
    }

    public override object? GetValue() => committedValue;

    public override void SetValue(object? value)
    {
      if (value == null) { Value = null; return; }
      if (value is decimal d)      { Value = d; return; }
      if (value is int i)          { Value = i; return; }
      if (value is long l)         { Value = l; return; }
      // Explicit float or double to decimal conversion throws OverflowException for NaN, infinity
      // or values outside the decimal range.
      if (value is float f)        { Value = (decimal)f; return; }
      if (value is double dd)      { Value = (decimal)dd; return; }
      // Any other type is parsed from its ToString form in the current culture, and text that
      // cannot be parsed clears the value to null.
      if (decimal.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out var parsed))
      {
        Value = parsed;
        return;
      }
      Value = null;
    }

    protected override bool ValidateInternal(object? value, out string? error)
    {
      error = null;
      // Null passes every range check here.
      if (value == null) return true;
      decimal d;
      if (value is decimal dec) d = dec;
      else if (!decimal.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out d))
      {
        error = "Není číslo"; return false;
      }
      // Both bounds are inclusive, so a value equal to MinValue or MaxValue is valid.
      if (minValue.HasValue && d < minValue.Value)
      {
        error = $"Hodnota < {minValue.Value}"; return false;
      }
      if (maxValue.HasValue && d > maxValue.Value)
      {
        error = $"Hodnota > {maxValue.Value}"; return false;
      }
      return true;
    }

    protected override bool IsValueEmpty(object? value) => value == null;

    private void OnInnerAcceptChar(uiTextInput input, uiAcceptCharEventArgs args)
    {
      char ch = args.Key;
      if (char.IsDigit(ch)) return;
      // This checks for an empty field, not the caret position, so a minus can't be added once any
      // text is present.
      if (ch == '-' && input.Text.Length == 0) return; // povolit pouze na začátku
      // Only Decimal fields accept one separator, either '.' or ','; a second separator of either
      // kind is rejected, and Int fields reject both.
      if (numberType == uiNumericType.Decimal && (ch == '.' || ch == ',') && !input.Text.Contains('.') && !input.Text.Contains(','))
        return;
      args.Accept = false;
    }

    private void OnInnerTextChanged()
    {
      if (TextInput == null) return;
      if (string.IsNullOrEmpty(TextInput.Text))
      {
        // Empty text is shown as invalid only when the field is required.
        TextInput.IsValid = !IsRequired;
        return;
      }
      var parsed = ParseNumber(TextInput.Text);
      // Text that cannot be parsed leaves the validity marker as it was until commit.
      if (parsed == null) return;
      TextInput.IsValid = ValidateCandidate(parsed, out _);
    }

    private void OnInnerCommit()
    {
      if (TextInput == null) return;
      var txt = TextInput.Text ?? string.Empty;
      // Text still shows the committed value: nothing was edited.
      if (txt == FormatNumber(committedValue)) { SyncIsValidVisual(); return; }
      if (string.IsNullOrWhiteSpace(txt))
      {
        // Blank text commits null even on a required field, and the marker then follows the base
        // IsValid.
        committedValue = null;
        OnUserCommit(null);
        SyncIsValidVisual();
        return;
      }

      decimal? parsed = ParseNumber(txt);
      if (parsed.HasValue && ValidateCandidate(parsed, out _))
      {
        committedValue = parsed;
        // Accepted text is rewritten in canonical form, for example "3,5" typed under en-US with
        // two decimal places becomes "3.50".
        TextInput.Text = FormatNumber(committedValue);
        OnUserCommit(committedValue);
        SyncIsValidVisual();
      }
      else
      {
        // Rejected text stays in the field and committedValue is not changed, so Escape can still
        // restore it.
        TextInput.IsValid = false;
      }
    }

    private void OnMinusClick(uiButton b)
    {
      // A null value counts as 0, so with Step 1 and MinValue 5 the first minus press gives -1,
      // which is clamped to 5.
      decimal current = committedValue ?? 0m;
      decimal step = Step;
      decimal newValue = current - step;
      if (minValue.HasValue) newValue = Math.Max(newValue, minValue.Value);
      committedValue = newValue;
      if (TextInput != null) TextInput.Text = FormatNumber(newValue);
      OnUserCommit(newValue);
      SyncIsValidVisual();
    }

    private void OnPlusClick(uiButton b)
    {
      decimal current = committedValue ?? 0m;
      decimal step = Step;
      // Only MaxValue limits the plus button, in the same way that only MinValue limits the minus
      // button.
      decimal newValue = current + step;
      if (maxValue.HasValue) newValue = Math.Min(newValue, maxValue.Value);
      committedValue = newValue;
      if (TextInput != null) TextInput.Text = FormatNumber(newValue);
      OnUserCommit(newValue);
      SyncIsValidVisual();
    }

    private void SyncIsValidVisual()
    {
      if (TextInput != null) TextInput.IsValid = IsValid;
    }

    protected override void OnIsValidChanged()
    {
      SyncIsValidVisual();
    }

    private void ReformatDisplay()
    {
      // A null value leaves the text as it is, and otherwise any text that was typed but not
      // committed is replaced.
      if (TextInput != null && committedValue.HasValue)
        TextInput.Text = FormatNumber(committedValue);
    }

    private string FormatNumber(decimal? value)
    {
      if (value == null) return string.Empty;

      // Padding uses a custom format and ignores ShowGroupSeparator; with ZeroPadding 3, 7 becomes
      // "007", and with two decimal places 7.5 becomes "007.50", using the culture's separator.
      if (zeroPadding > 0)
      {
        string intPart = new string('0', zeroPadding);
        if (numberType == uiNumericType.Int || decimalPlaces == 0)
          return value.Value.ToString(intPart, CultureInfo.CurrentCulture);
        string decPart = new string('0', decimalPlaces);
        return value.Value.ToString(intPart + "." + decPart, CultureInfo.CurrentCulture);
      }

      string fmt;
      // N adds group separators and F does not, so under en-US 1234.5 with two places becomes
      // "1,234.50" or "1234.50".
      if (numberType == uiNumericType.Int)
        fmt = showGroupSeparator ? "N0" : "F0";
      else
        fmt = showGroupSeparator ? $"N{decimalPlaces}" : $"F{decimalPlaces}";

      return value.Value.ToString(fmt, CultureInfo.CurrentCulture);
    }

    private decimal? ParseNumber(string text)
    {
      if (string.IsNullOrWhiteSpace(text)) return null;
      // Plain spaces are removed, so "1 234" parses as 1234.
      text = text.Trim().Replace(" ", "");
      string groupSep = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
      string expectedDecimal = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      // A group separator of '.' or ',' is stripped only when the text is formatted output or
      // clearly grouped; a single typed '.' or ',' otherwise acts as a decimal point here.
      if ((groupSep != "." && groupSep != ",") || numberType == uiNumericType.Int || text.Contains(expectedDecimal)
          || text.IndexOf(groupSep) != text.LastIndexOf(groupSep) || text == FormatNumber(committedValue))
        text = text.Replace(groupSep, string.Empty);
      // After the group separators are handled, any '.' or ',' that is left is turned into the
      // culture's decimal separator, so both keys act as a decimal point.
      text = text.Replace(".", expectedDecimal);
      text = text.Replace(",", expectedDecimal);

      if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var result))
      {
        if (numberType == uiNumericType.Int)
          return Math.Round(result, 0);
        return result;
      }
      return null;
    }

    public uiButton MinusButton { get; private set; }

    public uiButton PlusButton { get; private set; }
  }
}
