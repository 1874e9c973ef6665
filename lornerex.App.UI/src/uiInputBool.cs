/*
 * A boolean input whose edit area is a switch. The committed value follows either code assignments
 * or the user toggling the switch, and the switch's valid state is kept in line with IsValid.
 */
namespace lornerex.App.UI
{
	public class uiInputBoolSetup : uiInputBaseSetup<uiInputBoolSetup>
	{
		uiInputBool boolInput;

		public uiInputBoolSetup(uiInputBool input) : base(input) => boolInput = input;

		public static implicit operator uiInputBool(uiInputBoolSetup s) => s.boolInput;

		public uiInputBoolSetup Value(bool value)
		{
			boolInput.Value = value;
			return this;
		}
	}

	[dataComponent("InputBool", "")]
	public class uiInputBool : uiInputBase
	{
		private bool committedValue;

		public uiInputBool(string classes = null, uiStyle style = null) : base(classes, style)
		{
			Setup = new uiInputBoolSetup(this);

			// Keeps the switch at the start of its grid cell instead of stretching it across the
			// cell.
			if (EditArea != null)
				EditArea.LayoutBehavior.HAlign = uiAlign.Start;

			Style.Apply<uiInputBool>(this, classes);
		}

		public uiInputBoolSetup Setup { get; private set; }

		public uiSwitch Switch => (uiSwitch)EditArea;

		protected override uiObject CreateEditArea()
		{
			return Add<uiSwitch>(o => o.OnCheckedChanged += _ => OnInnerToggle());
		}

		public bool Value
		{
			get => committedValue;
			set
			{
				committedValue = value;
				if (Switch != null) Switch.IsChecked = value;
				OnProgrammaticSet(value);
				SyncIsValidVisual();
			}
		}

		public override object GetValue() => committedValue;

		public override void SetValue(object value)
		{
			if (value is bool b) { Value = b; return; }
			if (value == null) { Value = false; return; }
			// Other values are parsed from their text: "TRUE" gives true, while "1" or any
			// unparsable text gives false.
			if (bool.TryParse(value.ToString(), out var p)) { Value = p; return; }
			Value = false;
		}

		protected override bool IsValueEmpty(object value)
		{
			// Povinný přepínač musí být zapnutý.
			if (value is bool b) return !b;
			return false;
		}

		public override bool IsReadOnly
		{
			get => base.IsReadOnly;
			set
			{
				base.IsReadOnly = value;
				// Read-only is enforced by disabling the switch.
				if (Switch != null) Switch.IsEnabled = !value;
			}
		}

		private void OnInnerToggle()
		{
			if (Switch == null) return;

			// A user toggle commits at once and raises OnValueChanged through OnUserCommit.
			committedValue = Switch.IsChecked;
			OnUserCommit(committedValue);
			SyncIsValidVisual();
		}

		private void SyncIsValidVisual()
		{
			if (Switch != null) Switch.IsValid = IsValid;
		}

		protected override void OnIsValidChanged() => SyncIsValidVisual();
	}
}
