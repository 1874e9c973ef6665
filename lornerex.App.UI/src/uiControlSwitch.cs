/*
 * Provides an on/off control backed by a uiInputBool child in flow layout, with a fluent builder
 * whose Checked and OnChanged calls set the value and subscribe handlers. Value and IsChecked both
 * read and write the same input value, and both read false while no input exists.
 */
namespace lornerex.App.UI;

public class uiControlSwitchSetup : uiControlBaseSetup<uiControlSwitchSetup>
{
    private readonly uiControlSwitch switchControl;

    public uiControlSwitchSetup(uiControlSwitch control) : base(control)
    {
        switchControl = control;
    }

    public static implicit operator uiControlSwitch(uiControlSwitchSetup s) => s.switchControl;

    public uiControlSwitchSetup Checked(bool value = true)
    {
        switchControl.IsChecked = value;
        return this;
    }

    public uiControlSwitchSetup OnChanged(Action<uiControlSwitch> handler)
    {
        // Handlers accumulate, and each one receives the sender cast to uiControlSwitch.
        switchControl.OnValueChanged += uiCtrl => handler((uiControlSwitch)uiCtrl);
        return this;
    }
}

[dataComponent("ControlSwitch")]
public class uiControlSwitch : uiControlBase
{
    public uiControlSwitch(string classes = null, uiStyle style = null) : base(classes, style)
    {
        Setup = new uiControlSwitchSetup(this);
        Style.Apply(this, classes);
    }

    public uiControlSwitchSetup Setup { get; private set; }

    public uiInputBool BoolInput => (uiInputBool)Input;

    public uiSwitch Switch => BoolInput.Switch;

    protected override uiInputBase CreateInput()
    {
        return this.Add<uiInputBool>(o => o.Setup.Layout_Flow());
    }

    public bool Value
    {
        get => BoolInput?.Value ?? false;
        set { if (BoolInput != null) BoolInput.Value = value; }
    }

    public bool IsChecked
    {
        // Alias of Value, so Setup.Checked and Value share the one state held in the input.
        get => Value;
        set { Value = value; }
    }
}
