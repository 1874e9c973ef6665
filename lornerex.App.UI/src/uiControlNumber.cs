/*
 * Provides a numeric entry control and a fluent builder for it. uiControlNumber creates a
 * uiInputNumber child in CreateInput and exposes its value, type, range, formatting, hint and step
 * as forwarding properties that fall back to defaults when no child exists. uiControlNumberSetup
 * holds the control, sets one property per call and returns itself so calls chain. At the end of a
 * chain it converts implicitly back to the control.
 */
namespace lornerex.App.UI;

public class uiControlNumberSetup : uiControlBaseSetup<uiControlNumberSetup>
{
    private readonly uiControlNumber numControl;

    public uiControlNumberSetup(uiControlNumber control) : base(control)
    {
        numControl = control;
    }

    /// <summary>
    /// Lets a chain such as Setup.Value(5).Step(0.5m) be assigned straight to a uiControlNumber
    /// variable.
    /// </summary>
    public static implicit operator uiControlNumber(uiControlNumberSetup s) => s.numControl;

    public uiControlNumberSetup Value(decimal? value)
    {
        numControl.Value = value;
        return this;
    }

    public uiControlNumberSetup NumberType(uiNumericType type)
    {
        numControl.NumberType = type;
        return this;
    }

    public uiControlNumberSetup Range(decimal? min, decimal? max)
    {
        // Both bounds are written as given, min first and then max, with no comparison between
        // them.
        numControl.MinValue = min;
        numControl.MaxValue = max;
        return this;
    }

    public uiControlNumberSetup DecimalPlaces(int places)
    {
        numControl.DecimalPlaces = places;
        return this;
    }

    public uiControlNumberSetup GroupSeparator(bool show = true)
    {
        numControl.ShowGroupSeparator = show;
        return this;
    }

    public uiControlNumberSetup ZeroPadding(int digits)
    {
        numControl.ZeroPadding = digits;
        return this;
    }

    public uiControlNumberSetup Hint(string value)
    {
        numControl.Hint = value;
        return this;
    }

    public uiControlNumberSetup Step(decimal value)
    {
        numControl.Step = value;
        return this;
    }

    public uiControlNumberSetup OnChanged(Action<uiControlNumber> handler)
    {
        // Each call adds one more subscription, and the sender is cast back to uiControlNumber, so
        // the handler receives this control type.
        numControl.OnValueChanged += uiCtrl => handler((uiControlNumber)uiCtrl);
        return this;
    }
}

[dataComponent("ControlNumber")]
public class uiControlNumber : uiControlBase
{
    public uiControlNumber(string classes = null, uiStyle style = null) : base(classes, style)
    {
        Setup = new uiControlNumberSetup(this);
        Style.Apply(this, classes);
    }

    public uiControlNumberSetup Setup { get; private set; }

    /// <summary>
    /// A null Input yields null here, which the null-conditional getters below turn into their
    /// defaults.
    /// </summary>
    public uiInputNumber NumberInput => (uiInputNumber)Input;
    protected override uiInputBase CreateInput()
    {
        return this.Add<uiInputNumber>(o => o.Setup.Width_ContentOrFit().Height_Content());
    }

    public decimal? Value
    {
        get => NumberInput?.Value;
        set { if (NumberInput != null) NumberInput.Value = value; }
    }

    public uiNumericType NumberType
    {
        // With no input, reads report the Decimal type, 2 decimal places, no group separator, zero
        // padding of 0 and a step of 1, and writes are ignored.
        get => NumberInput?.NumberType ?? uiNumericType.Decimal;
        set { if (NumberInput != null) NumberInput.NumberType = value; }
    }

    public decimal? MinValue
    {
        get => NumberInput?.MinValue;
        set { if (NumberInput != null) NumberInput.MinValue = value; }
    }

    public decimal? MaxValue
    {
        get => NumberInput?.MaxValue;
        set { if (NumberInput != null) NumberInput.MaxValue = value; }
    }

    public int DecimalPlaces
    {
        get => NumberInput?.DecimalPlaces ?? 2;
        set { if (NumberInput != null) NumberInput.DecimalPlaces = value; }
    }

    public bool ShowGroupSeparator
    {
        get => NumberInput?.ShowGroupSeparator ?? false;
        set { if (NumberInput != null) NumberInput.ShowGroupSeparator = value; }
    }

    public int ZeroPadding
    {
        get => NumberInput?.ZeroPadding ?? 0;
        set { if (NumberInput != null) NumberInput.ZeroPadding = value; }
    }

    public string Hint
    {
        get => NumberInput?.Hint ?? string.Empty;
        set { if (NumberInput != null) NumberInput.Hint = value; }
    }

    public decimal Step
    {
        get => NumberInput?.Step ?? 1m;
        set { if (NumberInput != null) NumberInput.Step = value; }
    }
}
