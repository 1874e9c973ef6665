/*
 * Wraps a date-time input editor so callers can read and set its value, format, calendar caption,
 * range, UTC handling and hint through one control. CreateInput adds the uiInputDateTime child,
 * and every property here forwards to that child through DateTimeInput. While no child is present,
 * getters return null, false or an empty string and setters do nothing.
 */
namespace lornerex.App.UI;

[dataComponent("ControlDateTime")]
public class uiControlDateTime : uiControlBase
{
    public uiControlDateTime(string classes = null, uiStyle style = null) : base(classes, style)
    {
        // Creates the fluent setup helper bound to this control, then applies the style classes
        // passed in.
        Setup = new uiControlDateTimeSetup(this);
        Style.Apply(this, classes);
    }

    public uiControlDateTimeSetup Setup { get; private set; }
    /// <summary>
    /// A direct cast: a null Input stays null, which the null checks below depend on, but an Input
    /// of another type throws InvalidCastException.
    /// </summary>
    public uiInputDateTime DateTimeInput => (uiInputDateTime)Input;

    protected override uiInputBase CreateInput()
    {
        // The child sizes to its content in height and to content or fit in width.
        return this.Add<uiInputDateTime>(o => o.Setup.Width_ContentOrFit().Height_Content());
    }

    /// <summary>
    /// Before the input exists, Value reads null and an assignment is dropped, not stored for
    /// later.
    /// </summary>
    public DateTime? Value
    {
        get => DateTimeInput?.Value;
        set { if (DateTimeInput != null) DateTimeInput.Value = value; }
    }

    public bool WithTime
    {
        get => DateTimeInput?.WithTime ?? false;
        set { if (DateTimeInput != null) DateTimeInput.WithTime = value; }
    }

    public string CustomFormat
    {
        get => DateTimeInput?.CustomFormat ?? string.Empty;
        set { if (DateTimeInput != null) DateTimeInput.CustomFormat = value; }
    }

    public string CalendarCaption
    {
        get => DateTimeInput?.CalendarCaption ?? string.Empty;
        set { if (DateTimeInput != null) DateTimeInput.CalendarCaption = value; }
    }

    public DateTime? MinDate
    {
        get => DateTimeInput?.MinDate;
        set { if (DateTimeInput != null) DateTimeInput.MinDate = value; }
    }

    public DateTime? MaxDate
    {
        get => DateTimeInput?.MaxDate;
        set { if (DateTimeInput != null) DateTimeInput.MaxDate = value; }
    }

    /// <summary>
    /// This flag and the two converter delegates below are only passed on to the input; how they
    /// act on Value is decided there.
    /// </summary>
    public bool IsUtcValue
    {
        get => DateTimeInput?.IsUtcValue ?? false;
        set { if (DateTimeInput != null) DateTimeInput.IsUtcValue = value; }
    }

    public Func<DateTime, DateTime> UtcToLocalConverter
    {
        get => DateTimeInput?.UtcToLocalConverter;
        set { if (DateTimeInput != null) DateTimeInput.UtcToLocalConverter = value; }
    }

    public Func<DateTime, DateTime> LocalToUtcConverter
    {
        get => DateTimeInput?.LocalToUtcConverter;
        set { if (DateTimeInput != null) DateTimeInput.LocalToUtcConverter = value; }
    }

    public string Hint
    {
        get => DateTimeInput?.Hint ?? string.Empty;
        set { if (DateTimeInput != null) DateTimeInput.Hint = value; }
    }
}
