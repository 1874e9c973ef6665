/*
 * Holds the key–caption pair used by the combo, and the fluent setup wrapper that configures a
 * uiInputCombo.
 */
using System.Collections.Generic;

namespace lornerex.App.UI
{
	public class uiComboItem
	{
		public string Key { get; set; }
		public string Caption { get; set; }

		public uiComboItem(string key, string caption)
		{
			Key = key;
			Caption = caption;
		}

		public override string ToString() => Caption;
	}

	public class uiInputComboSetup : uiInputBaseSetup<uiInputComboSetup>
	{
		uiInputCombo combo;

		public uiInputComboSetup(uiInputCombo input) : base(input) => combo = input;

		public static implicit operator uiInputCombo(uiInputComboSetup s) => s.combo;

		public uiInputComboSetup Value(string value)
		{
			// The caption is resolved when Value is assigned, so add items before setting Value or
			// the raw key stays displayed.
			combo.Value = value;
			return this;
		}

		public uiInputComboSetup Item(string key, string caption)
		{
			combo.Items.Add(new uiComboItem(key, caption));
			return this;
		}

		public uiInputComboSetup Items(IEnumerable<uiComboItem> items)
		{
			// Items replaces the whole list, while Item appends one entry.
			combo.Items.Clear();
			combo.Items.AddRange(items);
			return this;
		}

		public uiInputComboSetup Hint(string value)
		{
			combo.Hint = value;
			return this;
		}

		public uiInputComboSetup Editable(bool editable = true)
		{
			combo.IsEditable = editable;
			return this;
		}
	}
}
