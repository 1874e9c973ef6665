/*
 * Provides a combo-box form control. uiControlCombo supplies a uiInputCombo as its input and
 * forwards items, the string value, hint and editability to it. uiControlComboSetup adds fluent
 * methods for these on top of the shared caption methods, and an implicit conversion turns a
 * finished chain back into the control.
 */
using System;
using System.Collections.Generic;
using lornerex.App;
using lornerex.App.UI;
using SkiaSharp;

namespace lornerex.App.UI
{
	public class uiControlComboSetup : uiControlBaseSetup<uiControlComboSetup>
	{
		private uiControlCombo comboControl;

		public uiControlComboSetup (uiControlCombo control) : base(control)
		{
			comboControl=control;
		}

		public static implicit operator uiControlCombo (uiControlComboSetup s)
		{
			return s.comboControl;
		}

		public uiControlComboSetup Value (string value)
		{
			comboControl.Value = value;
			return this;
		}

		public uiControlComboSetup Hint (string value)
		{
			comboControl.Hint = value;
			return this;
		}

		public uiControlComboSetup Item (string key, string caption)
		{
			// Appends to the list; this method does not check for duplicate keys.
			comboControl.Items.Add(new uiComboItem(key, caption));
			return this;
		}

		public uiControlComboSetup Items (IEnumerable<uiComboItem> items)
		{
			// Replaces the whole list rather than merging into it.
			comboControl.Items.Clear();
			comboControl.Items.AddRange(items);
			return this;
		}

		public uiControlComboSetup Editable (bool value = true)
		{
			comboControl.IsEditable = value;
			return this;
		}

		public uiControlComboSetup OnChanged (Action<uiControlCombo> handler)
		{
			// Each call adds another wrapper that casts the sender back to uiControlCombo, so
			// registering a handler twice makes it run twice.
			comboControl.OnValueChanged += ctrl => handler((uiControlCombo)ctrl);
			return this;
		}
	}

	[dataComponent("ControlCombo")]
	public class uiControlCombo : uiControlBase
	{
		public uiControlCombo (string classes = null, uiStyle style = null) : base(classes, style)
		{
			// The base constructor has already run Design at this point, so layout and input
			// creation used the base Setup, not this one.
			Setup = new uiControlComboSetup(this);

			Style.Apply<uiControlCombo>(this, classes);
		}

		/// <summary>
		/// Hides the base Setup only for code that holds a uiControlCombo; through uiControlBase
		/// the base property is still seen.
		/// </summary>
		public new uiControlComboSetup Setup { get; private set; }

		/// <summary>
		/// A direct cast: a null Input gives null, and an Input of another type would throw.
		/// </summary>
		public uiInputCombo ComboInput => (uiInputCombo)Input;

		protected override uiInputBase CreateInput ()
		{
			return Add<uiInputCombo>(o => {
				o.Setup.Width_ContentOrFit().Height_Content();
			});
		}

		/// <summary>
		/// Hides the base object-typed Value with a string-typed one.
		/// </summary>
		public new string Value
		{
			get { return ComboInput?.Value; }
			set { if (ComboInput!=null) ComboInput.Value = value; }
		}

		/// <summary>
		/// Without a combo input, a new empty list is returned on every call, so anything added to
		/// it is lost.
		/// </summary>
		public List<uiComboItem> Items => ComboInput?.Items ?? new List<uiComboItem>();
		public string SelectedCaption => ComboInput?.SelectedCaption;

		public string Hint
		{
			get { return ComboInput?.Hint ?? string.Empty; }
			set { if (ComboInput!=null) ComboInput.Hint = value; }
		}

		public bool IsEditable
		{
			get { return ComboInput?.IsEditable ?? false; }
			set { if (ComboInput!=null) ComboInput.IsEditable = value; }
		}
	}
}
