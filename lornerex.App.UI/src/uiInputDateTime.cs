/*
 * Provides a date or date-time input made of a text box plus a calendar button, with the model
 * value kept in committedValue. While the user types, text is only parsed for live validity
 * feedback. It becomes the model on Enter or focus loss, after parsing with the effective format
 * and validation, and Escape hands off to RevertToCommitted. A calendar pick follows the same
 * validate-then-commit path but skips text parsing. With IsUtcValue set, the model is held in UTC
 * and converted to local time for display, parsing and the calendar, via the optional converter
 * delegates or a localization fallback.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using lornerex.App.Loc;

namespace lornerex.App.UI
{
    [dataComponent("InputDateTime", "")]
    public class uiInputDateTime : uiInputBase
    {
        /// <summary>Tlačítko otevírající kalendář — veřejné pro Setup fluent volání.</summary>
        public uiButton CalendarButton { get; private set; }

        private bool withTime;
        /// <summary>
        /// Model value, in UTC when IsUtcValue is set; the text box may hold uncommitted text that
        /// differs from it until a commit succeeds.
        /// </summary>
        private DateTime? committedValue;
        /// <summary>
        /// Empty means fall back to culture patterns in EffectiveFormat; the CustomFormat setter
        /// turns null into empty.
        /// </summary>
        private string customFormat = string.Empty;

        /// <summary>Caption kalendáře otevřeného z tlačítka. Defaultně "Vyberte datum".</summary>
        public string CalendarCaption { get; set; } = "Vyberte datum";

        public uiInputDateTime(string classes = null, uiStyle style = null) : base(classes, style)
        {
            this.Setup = new uiInputDateTimeSetup(this);

            // The handler starts OpenCalendarAsync; the button is kept so IsReadOnly can disable
            // it.
            CalendarButton = AddAction("...", null, (btn) => OpenCalendarAsync());

            Style.Apply(this, classes);
        }
        public uiInputDateTimeSetup Setup { get; private set; }

        // ----------------------------------------------------------------
        // Předefinice EditArea: uiTextInput
        // ----------------------------------------------------------------
        public uiTextInput TextInput => (uiTextInput)EditArea;

        protected override uiObject CreateEditArea()
        {
            // Wires the inner text box: each typed character is filtered, each text change gives
            // live validity, focus loss and Enter both commit, and Escape calls RevertToCommitted.
            return Add<uiTextInput>(o =>
            {
                o.Setup.Width_ContentOrFit().Height_Content();
                o.OnAcceptChar += OnInnerAcceptChar;
                o.OnTextChanged += _ => OnInnerTextChanged();
                o.OnFocusLost += _ => OnInnerCommit();
                o.OnEnter += _ => OnInnerCommit();
                o.OnEscape += _ => RevertToCommitted();

            });
        }

        // ----------------------------------------------------------------
        // Konfigurace formátu
        // ----------------------------------------------------------------

        public bool WithTime
        {
            get => withTime;
            set
            {
                // The early return avoids ReformatDisplay overwriting uncommitted typed text when
                // nothing changes.
                if (withTime == value) return;
                withTime = value;
                ReformatDisplay();
            }
        }

        public string CustomFormat
        {
            get => customFormat;
            // Unlike WithTime, every assignment reformats the text, even with the same format.
            set { customFormat = value ?? string.Empty; ReformatDisplay(); }
        }

        /// <summary>Nejdřívější přípustné datum. Null = bez spodní meze.</summary>
        public DateTime? MinDate { get; set; }

        /// <summary>Nejpozdější přípustné datum. Null = bez horní meze.</summary>
        public DateTime? MaxDate { get; set; }

        /// <summary>
        /// When true, typed or picked local values are converted to UTC before validation and
        /// commit, and the model is converted back to local time for display and the calendar.
        /// </summary>
        public bool IsUtcValue { get; set; }

        /// <summary>
        /// Optional overrides; when null, UtcToLocal and LocalToUtc use bbApp.Loc if initialized,
        /// else the machine time zone.
        /// </summary>
        public Func<DateTime, DateTime> UtcToLocalConverter { get; set; }
        public Func<DateTime, DateTime> LocalToUtcConverter { get; set; }

        public string Hint
        {
            get => TextInput?.TextHint ?? string.Empty;
            // Assigning before the edit area exists is silently dropped.
            set { if (TextInput != null) TextInput.TextHint = value; }
        }

        /// <summary>
        /// Prokopíruje IsReadOnly na inner TextInput.
        /// </summary>
        public override bool IsReadOnly
        {
            get => base.IsReadOnly;
            set
            {
                base.IsReadOnly = value;
                if (TextInput != null) TextInput.IsReadOnly = value;
                // Otherwise the calendar could still commit a value while the text box is
                // read-only, since OpenCalendarAsync doesn't check IsReadOnly.
                if (CalendarButton != null) CalendarButton.IsEnabled = !value;
            }
        }

        // ----------------------------------------------------------------
        // Vystavení Value
        // ----------------------------------------------------------------

        public DateTime? Value
        {
            get => committedValue;
            set
            {
                // A programmatic set stores the value as-is, with no parsing or MinDate/MaxDate
                // check, and replaces any typed text with its formatted form.
                committedValue = value;
                if (TextInput != null)
                    TextInput.Text = FormatValueForDisplay(value);
                OnProgrammaticSet(value);
                SyncIsValidVisual();
            }
        }

        public override object GetValue() => committedValue;

        /// <summary>
        /// Accepts null, DateTime, DateTimeOffset (stored as its UTC DateTime) or anything whose
        /// ToString parses in the current culture; any other input clears the value instead of
        /// throwing.
        /// </summary>
        public override void SetValue(object value)
        {
            if (value == null) { Value = null; return; }
            if (value is DateTime dt) { Value = dt; return; }
            if (value is DateTimeOffset dto) { Value = dto.UtcDateTime; return; }
            if (DateTime.TryParse(value.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime parsed)) { Value = parsed; return; }
            Value = null;
        }

        protected override bool ValidateInternal(object value, out string error)
        {
            error = null;
            // Bounds are compared against the model value; the bound shown in the error uses only
            // the short date pattern.
            if (value == null) return true;    // prázdno — IsRequired rozhodne
            if (!(value is DateTime dt))
            {
                error = "Není datum";
                return false;
            }
            if (MinDate.HasValue && dt < MinDate.Value)
            {
                error = "Datum < " + FormatValue(MinDate, false);
                return false;
            }
            if (MaxDate.HasValue && dt > MaxDate.Value)
            {
                error = "Datum > " + FormatValue(MaxDate, false);
                return false;
            }
            return true;
        }

        protected override bool IsValueEmpty(object value) => value == null;
        // ----------------------------------------------------------------
        // Input filter — povolí jen znaky odpovídající formátu
        // ----------------------------------------------------------------

        private void OnInnerAcceptChar(uiTextInput input, uiAcceptCharEventArgs args)
        {
            // Digits and the separators . : / - and space pass; every other character, letters
            // included, is rejected by clearing Accept.
            char c = args.Key;
            if (char.IsDigit(c)) return;
            if (c == '.' || c == ':' || c == '/' || c == '-' || c == ' ') return;
            // Vše ostaní blokujem.
            args.Accept = false;
        }

        // ----------------------------------------------------------------
        // Interní: parse a commit
        // ----------------------------------------------------------------

        /// <summary>
        /// Volá se při každé změně textu. Jen živá validace pro vizuální feedback,
        /// NEPARSUJE — model (committedValue) zůstává.
        /// </summary>
        private void OnInnerTextChanged()
        {
            if (TextInput == null) return;

            // Prázdný text — pro required/not-required se nahodí IsValid podle toho.
            if (string.IsNullOrEmpty(TextInput.Text))
            {
                // Empty text counts as valid unless the field is required.
                TextInput.IsValid = !IsRequired;
                return;
            }

            // Naparsuj text a validuj — ne commitni, jen ukaž, jak by to dopadlo.
            DateTime? parsed = ParseDisplayText(TextInput.Text);
            // Unparseable text leaves the previous IsValid state in place.
            if (parsed == null) return;      // guard ošetří FocusLost/Escape

            // Parsed text is local time, so it is converted to the model's form before
            // ValidateCandidate sees it.
            DateTime candidate = IsUtcValue ? LocalToUtc(parsed.Value) : parsed.Value;
            bool valid = ValidateCandidate(candidate, out _);
            TextInput.IsValid = valid;
        }

        /// <summary>
        /// Volá se na FocusLost a Enter. Atomicky parsuje + validuje + commitne.
        /// Pokud je výsledek validní, model se aktualizuje a text přeformátuje.
        /// Pokud ne, mode zůstává nedotčený a IsValid se nastaví na false
        /// (zůstanou červeně podtržené textové hodnoty v inputu).
        /// </summary>
        private void OnInnerCommit()
        {
            // The unchanged-text shortcut below avoids re-parsing formatted text, which would drop
            // parts the format omits, such as seconds when only the short time is displayed.
            if (TextInput == null) return;

            // Text still shows the committed value: nothing was edited.
            if (TextInput.Text == FormatValueForDisplay(committedValue)) { SyncIsValidVisual(); return; }

            // Prázdný text
            if (string.IsNullOrWhiteSpace(TextInput.Text))
            {
                // Whitespace-only text clears the model; whether empty is acceptable is left to
                // IsValid through SyncIsValidVisual.
                committedValue = null;
                OnUserCommit(null);
                SyncIsValidVisual();
                return;
            }

            // Parse
            DateTime? localParsed = ParseDisplayText(TextInput.Text);
            // On parse failure the model and typed text stay as they are; only the visual flag
            // turns false.
            if (localParsed == null)
            {
                TextInput.IsValid = false;
                return;
            }

            DateTime modelValue = IsUtcValue ? LocalToUtc(localParsed.Value) : localParsed.Value;

            // Validate (atomicky — z hodnoty k pending, ne z inputu)
            if (!ValidateCandidate(modelValue, out _))
            {
                TextInput.IsValid = false;
                return;
            }

            // Commit
            committedValue = modelValue;
            // Rewriting the text normalizes loosely parsed input to the effective format, so the
            // next commit hits the unchanged-text shortcut.
            TextInput.Text = FormatValueForDisplay(modelValue);
            OnUserCommit(modelValue);
            SyncIsValidVisual();
        }

        // ----------------------------------------------------------------
        // Otevření kalendáře
        // ----------------------------------------------------------------

        private async Task OpenCalendarAsync()
        {
            // Výchozí hodnota pro kalendář — v lokálním čase (je-li IsUtcValue, konvertuju)
            DateTime? startValue = committedValue;
            // The dialog works in local time, so a UTC model is converted first.
            if (startValue != null && IsUtcValue)
                startValue = UtcToLocal(startValue.Value);

            DateTime? chosen = await uiDialog_Calendar.Show(startValue, withTime, CalendarCaption);

            // Cancel leaves the model and text untouched.
            if (chosen == null) return;   // zrušeno

            DateTime modelValue = IsUtcValue ? LocalToUtc(chosen.Value) : chosen.Value;

            // A pick that fails validation is dropped without feedback; the model and text keep
            // their previous state.
            if (!ValidateCandidate(modelValue, out _)) return;   // např. mimo min/max

            committedValue = modelValue;
            if (TextInput != null)
                TextInput.Text = FormatValueForDisplay(modelValue);
            OnUserCommit(modelValue);
            SyncIsValidVisual();
        }

        // ----------------------------------------------------------------
        // Helpery
        // ----------------------------------------------------------------

        private void SyncIsValidVisual()
        {
            // Copies the component's IsValid onto the text box, replacing any result left by live
            // typing.
            if (TextInput != null) TextInput.IsValid = IsValid;
        }

        protected override void OnIsValidChanged() => SyncIsValidVisual();

        private void ReformatDisplay()
        {
            if (TextInput != null)
                TextInput.Text = FormatValueForDisplay(committedValue);
        }

        /// <summary>
        /// CustomFormat wins; otherwise the culture short date pattern, plus a space and the short
        /// time pattern when WithTime is on, e.g. en-US gives "M/d/yyyy h:mm tt".
        /// </summary>
        private string EffectiveFormat
        {
            get
            {
                if (!string.IsNullOrEmpty(customFormat)) return customFormat;
                DateTimeFormatInfo fi = CultureInfo.CurrentCulture.DateTimeFormat;
                return withTime ? fi.ShortDatePattern + " " + fi.ShortTimePattern : fi.ShortDatePattern;
            }
        }

        private string FormatValueForDisplay(DateTime? value)
        {
            // Null gives empty text, so a cleared model matches an empty box in the commit
            // shortcut.
            if (value == null) return string.Empty;
            DateTime local = IsUtcValue ? UtcToLocal(value.Value) : value.Value;
            return local.ToString(EffectiveFormat, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// No UTC conversion here, unlike FormatValueForDisplay.
        /// </summary>
        private string FormatValue(DateTime? value, bool useEffectiveFormat = true)
        {
            if (value == null)
                return "";
            DateTime dt = value.Value;
            return dt.ToString(useEffectiveFormat ? EffectiveFormat : CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Blank or unparseable text gives null. The exact effective format is tried first, then a
        /// lenient current-culture parse, so other recognizable layouts still work.
        /// </summary>
        private DateTime? ParseDisplayText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            if (DateTime.TryParseExact(text, EffectiveFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime exact))
                return exact;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime loose))
                return loose;
            return null;
        }

        private DateTime UtcToLocal(DateTime utc)
        {
            if (UtcToLocalConverter != null) return UtcToLocalConverter(utc);
            // Without a converter, uses the app localization once initialized, otherwise the
            // machine's local time zone.
            return bbApp.IsInitialized ? bbApp.Loc.ToDisplayTime(utc) : utc.ToLocalTime();
        }

        private DateTime LocalToUtc(DateTime local)
        {
            if (LocalToUtcConverter != null) return LocalToUtcConverter(local);
            return bbApp.IsInitialized ? bbApp.Loc.ToUtcTime(local) : local.ToUniversalTime();
        }

        /// <summary>
        /// Culture patterns may change, so the text is reformatted, except while focused, so text
        /// being typed isn't overwritten.
        /// </summary>
        protected override void OnLocChanged()
        {
            base.OnLocChanged();
            if (TextInput != null && !TextInput.IsFocused)
                TextInput.Text = FormatValueForDisplay(committedValue);
        }
    }
}
