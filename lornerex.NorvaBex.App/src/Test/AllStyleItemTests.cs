/*
 * Builds a test popup of ten sections, each under a bold heading, where buttons set, clear or
 * toggle properties of one input or control and call Validate. Eight of the sections also keep a
 * change counter and a bold status label. The control's own change handler raises the counter and
 * rewrites the label, and each button in those sections rewrites the label directly after acting.
 * A Build method assembles each label text from the control's value, validity, validation error
 * and counter, and a Refresh method writes it into the label once the label field exists. The
 * constructor builds everything in one pass, assigning each control field before the label that
 * reads it is created.
 */
using System;
using lornerex.App.UI;

namespace Test
{
	/// <summary>
	/// Interaktive Testseite, auf der Eingabe- und Steuerelemente über Schaltflächen gesetzt, umgeschaltet
	/// und validiert werden können; der aktuelle Zustand wird jeweils als Text angezeigt.
	/// </summary>
	internal class AllStyleItemTests : AppPopup
	{
		#region Region: Text Input Field
		/// <summary>
		/// Only target of the two validity buttons in its section; it has no status label and no
		/// change counter.
		/// </summary>
		private uiTextInput? _plainTextInput;
		#endregion

		#region Region: Number Control
		/// <summary>
		/// Drives _sizeOut through a handler added with += rather than through a Build/Refresh
		/// pair, and keeps no change counter.
		/// </summary>
		private uiControlNumber? _sizeInput;
		private uiText? _sizeOut;
		#endregion

		#region Region: Text Input
		private uiInputText? _textInput;
		private uiText? _textLabel;
		/// <summary>
		/// Raised only by the OnValueChanged handler given in CreateUI, never by the buttons and
		/// never reset, so it counts events raised by the control rather than button presses.
		/// </summary>
		private int _textChangeCount;
		#endregion

		#region Region: Number Input
		private uiInputNumber? _numberInput;
		private uiText? _numberLabel;
		private int _numberChangeCount;
		#endregion

		#region Region: DateTime Input
		private uiInputDateTime? _dateTimeInput;
		private uiText? _dateTimeLabel;
		/// <summary>
		/// Like the other counters, it is read only by its Build method and shown in the label
		/// after each refresh.
		/// </summary>
		private int _dateTimeChangeCount;
		#endregion

		#region Region: Bool Input
		private uiInputBool? _boolInput;
		private uiText? _boolLabel;
		private int _boolChangeCount;
		#endregion

		#region Region: Combo Input
		private uiInputCombo? _comboInput;
		private uiText? _comboLabel;
		private int _comboChangeCount;
		#endregion

		#region Region: Textbox Control
		private uiControlText? _textControl;
		private uiText? _textControlLabel;
		/// <summary>
		/// Counts OnChanged calls, the event this control type uses in place of OnValueChanged.
		/// </summary>
		private int _textControlChangeCount;
		#endregion

		#region Region: Switch Control
		private uiControlSwitch? _switchControl;
		private uiText? _switchLabel;
		private int _switchChangeCount;
		#endregion

		#region Region: Combobox Control
		private uiControlCombo? _comboControl;
		private uiText? _comboControlLabel;
		private int _comboControlChangeCount;
		#endregion

		/// <summary>
		/// Name and style go to the base popup; the title is set before the content is built.
		/// </summary>
		public AllStyleItemTests(string? name = null, uiStyle? style = null) : base(name, style)
		{
			SetTitle(a.nj.쯰쮚());
			CreateUI();
		}

		/// <summary>
		/// Clear runs first, then ten sections are added in a fixed order, each opened by the
		/// caption overload. Within a section the control field is assigned before its label is
		/// added, because the label's first text comes from a Build method that falls back to a
		/// placeholder while that field is null. The last Layout_Flow argument is true on headings,
		/// descriptions and the last button of each group. It is false on the earlier buttons and
		/// on the size and bool inputs, which are each followed by an item that passes true.
		/// </summary>
		private void CreateUI()
		{
			Clear();
			CreateUI(a.nj.쯰쮎());

			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쮠()));
			_plainTextInput = Add<uiTextInput>(c => c.Setup.Layout_Flow(null, null, false, true).Width(a.nj.쮢쮅()).Height_Content().Hint(a.nj.쮄쯲()));
			// These two buttons assign IsValid directly rather than going through Validate, so the
			// input's content is not consulted.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쯜()).OnClick(_ => { if (_plainTextInput != null) _plainTextInput.IsValid = false; }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯂()).OnClick(_ => { if (_plainTextInput != null) _plainTextInput.IsValid = true; }));

			CreateUI(a.nj.쯰쯿());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쯹()));
			// The value starts at 5 and is read at once on the next line to build the first output
			// text.
			_sizeInput = Add<uiControlNumber>(c => c.Setup.Layout_Flow(null, null, false, false).Width(a.nj.쮢쮅()).Height_Content()
				.Caption(a.nj.쮄쮧()).CaptionPosition(uiControlCaptionPosition.Above)
				.NumberType(uiNumericType.Decimal).Range(0, 10).DecimalPlaces(2).Hint(a.nj.쮄쮋()).Step(1).Value(5));
			// The null-forgiving operator relies on _sizeInput having been assigned from Add on
			// the line before.
			_sizeOut = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildSizeText(_sizeInput!.Value)).FontBold());
			// Subscribed after _sizeOut exists, so the handler can write to it; it still re-checks
			// both fields and formats the current value through BuildSizeText.
			_sizeInput.OnValueChanged += _ => { if (_sizeOut != null && _sizeInput != null) _sizeOut.Text = BuildSizeText(_sizeInput.Value); };

			CreateUI(a.nj.쯰쯧());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쯩()));
			// The handler increments the counter before refreshing, so the label already shows the
			// new count.
			_textInput = Add<uiInputText>(c => c.Setup.Layout_Flow(null, null, false, true).Width(a.nj.쮢쮅()).Height_Content().Hint(a.nj.쯰쮵())
				.IsRequired(true).Value(a.nj.쯰쮸()).OnValueChanged(_ => { _textChangeCount++; RefreshTextLabel(); }));
			_textLabel = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildTextText()).FontBold());
			// The if covers only the assignment, and RefreshTextLabel runs in every case. Calling
			// it here keeps the label current whether or not setting Value raises OnValueChanged,
			// and the same pattern holds for all buttons below.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮾()).OnClick(_ => { if (_textInput != null) _textInput.Value = a.nj.쯰쮔(); RefreshTextLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쯆()).OnClick(_ => { if (_textInput != null) _textInput.Value = a.nj.쮲(); RefreshTextLabel(); }));
			// Validate is reached through the null-conditional operator, then the label is rebuilt
			// to show the resulting IsValid and ValidationError.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯇()).OnClick(_ => { _textInput?.Validate(); RefreshTextLabel(); }));

			CreateUI(a.nj.쯰쮖());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쮐()));
			// The range is 0 to 100 and the start value is 50. The buttons below set 75, which is
			// inside the range, then null while IsRequired is true, then 200, which is 100 above
			// the upper bound.
			_numberInput = Add<uiInputNumber>(c => c.Setup.Layout_Flow(null, null, false, true).Width(a.nj.쯚쮛()).Height_Content()
				.NumberType(uiNumericType.Decimal).Range(0, 100).DecimalPlaces(2)
				.Hint(a.nj.쯰쯢()).Step(1).Value(50).IsRequired(true)
				.OnValueChanged(_ => { _numberChangeCount++; RefreshNumberLabel(); }));
			_numberLabel = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildNumberText()).FontBold());
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쯐()).OnClick(_ => { if (_numberInput != null) _numberInput.Value = 75; RefreshNumberLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮂()).OnClick(_ => { if (_numberInput != null) _numberInput.Value = null; RefreshNumberLabel(); }));
			// The label is rebuilt right after the assignment, before any Validate press, so it
			// shows the IsValid the control holds at that moment.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮙()).OnClick(_ => { if (_numberInput != null) _numberInput.Value = 200; RefreshNumberLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯇()).OnClick(_ => { _numberInput?.Validate(); RefreshNumberLabel(); }));

			CreateUI(a.nj.쯰쮪());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쯗()));
			// DateTime.Now is taken when the page is built, so the first label shows that moment.
			_dateTimeInput = Add<uiInputDateTime>(c => c.Setup.Layout_Flow(null, null, false, true).Width(a.nj.쯦쮄()).Height_Content()
				.WithTime(true).Hint(a.nj.쮉쯪()).CalendarCaption(a.nj.쯰쯱()).Value(DateTime.Now)
				.OnValueChanged(_ => { _dateTimeChangeCount++; RefreshDateTimeLabel(); }));
			_dateTimeLabel = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildDateTimeText()).FontBold());
			// DateTime.Today carries midnight of the current local date, for example 00:00 on that
			// day, while the next button also carries the current time of day.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮛()).OnClick(_ => { if (_dateTimeInput != null) _dateTimeInput.Value = DateTime.Today; RefreshDateTimeLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮬()).OnClick(_ => { if (_dateTimeInput != null) _dateTimeInput.Value = DateTime.Now; RefreshDateTimeLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮂()).OnClick(_ => { if (_dateTimeInput != null) _dateTimeInput.Value = null; RefreshDateTimeLabel(); }));
			// WithTime and IsUtcValue are flipped in place without touching Value; both flags
			// appear in the label, so each press is visible right away.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쯊()).OnClick(_ => { if (_dateTimeInput != null) _dateTimeInput.WithTime = !_dateTimeInput.WithTime; RefreshDateTimeLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮷()).OnClick(_ => { if (_dateTimeInput != null) _dateTimeInput.IsUtcValue = !_dateTimeInput.IsUtcValue; RefreshDateTimeLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯇()).OnClick(_ => { _dateTimeInput?.Validate(); RefreshDateTimeLabel(); }));

			CreateUI(a.nj.쯰쮆());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쯋()));
			// Starts at false while IsRequired is true.
			_boolInput = Add<uiInputBool>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, false).IsRequired(true).Value(false)
				.OnValueChanged(_ => { _boolChangeCount++; RefreshBoolLabel(); }));
			Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쮄쮭()).Text(a.nj.쮄쮱()));
			_boolLabel = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildBoolText()).FontBold());
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮌()).OnClick(_ => { if (_boolInput != null) _boolInput.Value = true; RefreshBoolLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쯓()).OnClick(_ => { if (_boolInput != null) _boolInput.Value = false; RefreshBoolLabel(); }));
			// The toggle and Validate share the braces, so validation runs again at once under the
			// new IsRequired; the refresh outside the braces runs even when the field is null.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮦()).OnClick(_ => { if (_boolInput != null) { _boolInput.IsRequired = !_boolInput.IsRequired; _boolInput.Validate(); } RefreshBoolLabel(); }));
			// BuildBoolText does not include IsReadOnly, so this toggle shows only on the control
			// itself.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쯮()).OnClick(_ => { if (_boolInput != null) _boolInput.IsReadOnly = !_boolInput.IsReadOnly; RefreshBoolLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯇()).OnClick(_ => { _boolInput?.Validate(); RefreshBoolLabel(); }));

			CreateUI(a.nj.쯰쮏());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쮕()));
			// Six key/caption pairs are added, and the first value is the first pair's key.
			_comboInput = Add<uiInputCombo>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content(a.nj.쯰쮶())
				.Height_Content().Hint(a.nj.쯰쮇())
				.Item(a.nj.쯰쯘(), a.nj.쯰쯄()).Item(a.nj.쯰쯳(), a.nj.쯰쮿()).Item(a.nj.쯰쮥(), a.nj.쯰쯠()).Item(a.nj.쯰쮒(), a.nj.쯰쯙()).Item(a.nj.쯰쮁(), a.nj.쯰쯔()).Item(a.nj.쮺쯒(), a.nj.쮺쯚())
				.Value(a.nj.쯰쯘()).OnValueChanged(_ => { _comboChangeCount++; RefreshComboLabel(); }));
			_comboLabel = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildComboText()).FontBold());
			// Selects the sixth pair by its key.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쮺쮉()).OnClick(_ => { if (_comboInput != null) _comboInput.Value = a.nj.쮺쯒(); RefreshComboLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쮺쯪()).OnClick(_ => { if (_comboInput != null) _comboInput.Value = a.nj.쮺쮜(); RefreshComboLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮂()).OnClick(_ => { if (_comboInput != null) _comboInput.Value = null; RefreshComboLabel(); }));
			// IsEditable appears in BuildComboText, so this toggle changes the label text.
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쮺쯛()).OnClick(_ => { if (_comboInput != null) _comboInput.IsEditable = !_comboInput.IsEditable; RefreshComboLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮦()).OnClick(_ => { if (_comboInput != null) { _comboInput.IsRequired = !_comboInput.IsRequired; _comboInput.Validate(); } RefreshComboLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯇()).OnClick(_ => { _comboInput?.Validate(); RefreshComboLabel(); }));

			CreateUI(a.nj.쯰쯖());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쯭()));
			// Combines a caption on the left, a description and a required start value; changes
			// arrive through OnChanged.
			_textControl = Add<uiControlText>(c => c.Setup.Layout_Flow(null, null, false, true).Width(a.nj.쮢쮅()).Height_Content().Caption(a.nj.쯦쮅()).CaptionPosition(uiControlCaptionPosition.Left).Hint(a.nj.쮺찀()).Value(a.nj.쮺쮹()).IsRequired(true).Description(a.nj.쮺쮩()).OnChanged(_ => { _textControlChangeCount++; RefreshTextControlLabel(); }));
			_textControlLabel = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildTextControlText()).FontBold());
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쮺쮢()).OnClick(_ => { if (_textControl != null) _textControl.Value = a.nj.쮺쯣(); RefreshTextControlLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쯆()).OnClick(_ => { if (_textControl != null) _textControl.Value = a.nj.쮲(); RefreshTextControlLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯇()).OnClick(_ => { _textControl?.Validate(); RefreshTextControlLabel(); }));

			CreateUI(a.nj.쯰쯈());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쯃()));
			// No Value is set in the setup, so the first label shows whatever value the switch has
			// after creation.
			_switchControl = Add<uiControlSwitch>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Caption(a.nj.쮺쯦()).CaptionPosition(uiControlCaptionPosition.Above).IsRequired(true).OnChanged(_ => { _switchChangeCount++; RefreshSwitchLabel(); }));
			_switchLabel = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildSwitchText()).FontBold());
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮌()).OnClick(_ => { if (_switchControl != null) _switchControl.Value = true; RefreshSwitchLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쯓()).OnClick(_ => { if (_switchControl != null) _switchControl.Value = false; RefreshSwitchLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮦()).OnClick(_ => { if (_switchControl != null) { _switchControl.IsRequired = !_switchControl.IsRequired; _switchControl.Validate(); } RefreshSwitchLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯇()).OnClick(_ => { _switchControl?.Validate(); RefreshSwitchLabel(); }));

			CreateUI(a.nj.쯰쮠());
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().Text(a.nj.쮄쯝()));
			// Uses the same six pairs as the combo input but starts on the second pair's key, and
			// it is given no IsRequired setting.
			_comboControl = Add<uiControlCombo>(c => c.Setup.Layout_Flow(null, null, false, true).Width(a.nj.쯚쮛()).Height_Content().Caption(a.nj.쮺쯬()).CaptionPosition(uiControlCaptionPosition.Left).Hint(a.nj.쯰쮇()).Item(a.nj.쯰쯘(), a.nj.쯰쯄()).Item(a.nj.쯰쯳(), a.nj.쯰쮿()).Item(a.nj.쯰쮥(), a.nj.쯰쯠()).Item(a.nj.쯰쮒(), a.nj.쯰쯙()).Item(a.nj.쯰쮁(), a.nj.쯰쯔()).Item(a.nj.쮺쯒(), a.nj.쮺쯚()).Value(a.nj.쯰쯳()).OnChanged(_ => { _comboControlChangeCount++; RefreshComboControlLabel(); }));
			_comboControlLabel = Add<uiText>(c => c.Setup.Layout_Flow(null, uiAlign.MinSize, false, true).Width_Content().Height_Content().Margin(a.nj.쯰쯺()).Text(BuildComboControlText()).FontBold());
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쮺쮲()).OnClick(_ => { if (_comboControl != null) _comboControl.Value = a.nj.쮺쯒(); RefreshComboControlLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쯰쮂()).OnClick(_ => { if (_comboControl != null) _comboControl.Value = null; RefreshComboControlLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, false).Caption(a.nj.쮺쯛()).OnClick(_ => { if (_comboControl != null) _comboControl.IsEditable = !_comboControl.IsEditable; RefreshComboControlLabel(); }));
			Add<uiButton>(c => c.Setup.Layout_Flow(null, null, false, true).Caption(a.nj.쯰쯇()).OnClick(_ => { _comboControl?.Validate(); RefreshComboControlLabel(); }));
		}

		/// <summary>
		/// Adds only this one heading item; the items after it are added straight to the popup, not
		/// nested under the heading.
		/// </summary>
		private void CreateUI(string caption)
		{
			Add<uiText>(c => c.Setup.Layout_Flow(null, null, false, true).Width_Content().Height_Content().FontSize(a.nj.쮄쮟()).FontBold().Text(caption).Margin(a.nj.쮄쯡()));
		}

		#region Region: Input Methods
		/// <summary>
		/// Static because it depends only on its argument. Null gives a fixed text; otherwise the
		/// value follows the prefix in the current culture, so 2.5 prints as 2,5 under de-DE and as
		/// 2.5 under en-US.
		/// </summary>
		private static string BuildSizeText(decimal? value)
		{
			if (!value.HasValue)
				return a.nj.쯰쯁();
			return a.nj.쯰쯷() + value.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// While _textInput is null it returns the shared fallback text. Otherwise it joins the
		/// value, IsValid, ValidationError (or a fixed text when null) and the change count.
		/// </summary>
		private string BuildTextText()
		{
			if (_textInput == null)
				return a.nj.쮲();
			return $"{a.nj.쯰쯲()}{_textInput.Value}{a.nj.쯰쯹()}{_textInput.IsValid}{a.nj.쯰쮧()}{a.nj.쯰쮋()}{_textInput.ValidationError ?? a.nj.쯰쯩()}{a.nj.쯰쮐()}{_textChangeCount}";
		}

		/// <summary>
		/// The guard covers handler calls made before the label exists. In that case nothing is
		/// written, but the counter has still been raised. All Refresh methods below follow this
		/// pattern.
		/// </summary>
		private void RefreshTextLabel()
		{
			if (_textLabel != null)
				_textLabel.Text = BuildTextText();
		}

		private string BuildNumberText()
		{
			if (_numberInput == null)
				return a.nj.쮲();
			// A null Value is shown as a fixed text rather than an empty string; numbers use the
			// current culture, as in BuildSizeText.
			string valueString = _numberInput.Value.HasValue ? _numberInput.Value.Value.ToString(System.Globalization.CultureInfo.CurrentCulture) : a.nj.쯰쯗();
			return $"{a.nj.쯰쯋()}{valueString}{a.nj.쯰쮭()}{_numberInput.IsValid}{a.nj.쯰쮧()}{a.nj.쯰쮋()}{_numberInput.ValidationError ?? a.nj.쯰쯩()}{a.nj.쯰쮐()}{_numberChangeCount}";
		}

		private void RefreshNumberLabel()
		{
			if (_numberLabel != null)
				_numberLabel.Text = BuildNumberText();
		}

		private string BuildDateTimeText()
		{
			if (_dateTimeInput == null)
				return a.nj.쮲();
			// The format string is applied with the invariant culture, so this label does not
			// follow the user's culture, unlike the number labels.
			string dtTextString = _dateTimeInput.Value.HasValue ? _dateTimeInput.Value.Value.ToString(a.nj.쯦쮜(), System.Globalization.CultureInfo.InvariantCulture) : a.nj.쯰쯗();
			// IsUtcValue only chooses which of two mode texts leads the label; the value is
			// formatted as it is, with no conversion between UTC and local time.
			string modeString = _dateTimeInput.IsUtcValue ? a.nj.쯸쯣() : a.nj.쯰쮱();
			return $"{a.nj.쯰쮕()}{modeString}{a.nj.쯰쯭()}{dtTextString}{a.nj.쯰쯃()}{_dateTimeInput.WithTime}{a.nj.쯰쮧()}{a.nj.쯰쯝()}{_dateTimeInput.IsValid}{a.nj.쯰쮧()}{a.nj.쯰쮋()}{_dateTimeInput.ValidationError ?? a.nj.쯰쯩()}{a.nj.쯰쮐()}{_dateTimeChangeCount}";
		}

		private void RefreshDateTimeLabel()
		{
			if (_dateTimeLabel != null)
				_dateTimeLabel.Text = BuildDateTimeText();
		}

		private string BuildBoolText()
		{
			if (_boolInput == null)
				return a.nj.쮲();
			// IsRequired is shown next to IsValid so the effect of the required toggle can be read
			// from the label.
			return $"{a.nj.쯰쯋()}{_boolInput.Value}{a.nj.쯰쮟()}{_boolInput.IsRequired}{a.nj.쯰쮧()}{a.nj.쯰쯝()}{_boolInput.IsValid}{a.nj.쯰쮧()}{a.nj.쯰쮋()}{_boolInput.ValidationError ?? a.nj.쯰쯩()}{a.nj.쯰쮐()}{_boolChangeCount}";
		}

		private void RefreshBoolLabel()
		{
			if (_boolLabel != null)
				_boolLabel.Text = BuildBoolText();
		}

		private string BuildComboText()
		{
			if (_comboInput == null)
				return a.nj.쮲();
			// Value and SelectedCaption may each be null and are then replaced by fixed texts;
			// this combo label is the only one that also lists IsEditable.
			return $"{a.nj.쯰쯲()}{_comboInput.Value ?? a.nj.쯰쯗()}{a.nj.쯰쯡()}{a.nj.쯰쯴()}{_comboInput.SelectedCaption ?? a.nj.쯰쯩()}{a.nj.쯰쯡()}{a.nj.쯰쮞()}{_comboInput.IsEditable}{a.nj.쯰쮧()}{a.nj.쯰쯝()}{_comboInput.IsValid}{a.nj.쯰쮧()}{a.nj.쯰쮋()}{_comboInput.ValidationError ?? a.nj.쯰쯩()}{a.nj.쯰쮧()}{a.nj.쯰쮴()}{_comboChangeCount}";
		}

		private void RefreshComboLabel()
		{
			if (_comboLabel != null)
				_comboLabel.Text = BuildComboText();
		}

		private string BuildTextControlText()
		{
			if (_textControl == null)
				return a.nj.쮲();
			return $"{a.nj.쯰쯲()}{_textControl.Value}{a.nj.쯰쯹()}{_textControl.IsValid}{a.nj.쯰쮧()}{a.nj.쯰쮋()}{_textControl.ValidationError ?? a.nj.쯰쯩()}{a.nj.쯰쮐()}{_textControlChangeCount}";
		}

		private void RefreshTextControlLabel()
		{
			if (_textControlLabel != null)
				_textControlLabel.Text = BuildTextControlText();
		}

		private string BuildSwitchText()
		{
			if (_switchControl == null)
				return a.nj.쮲();
			// Same field order as the bool label: value, IsRequired, IsValid, error and count.
			return $"{a.nj.쯰쯋()}{_switchControl.Value}{a.nj.쯰쮟()}{_switchControl.IsRequired}{a.nj.쯰쮧()}{a.nj.쯰쯝()}{_switchControl.IsValid}{a.nj.쯰쮧()}{a.nj.쯰쮋()}{_switchControl.ValidationError ?? a.nj.쯰쯩()}{a.nj.쯰쮐()}{_switchChangeCount}";
		}

		private void RefreshSwitchLabel()
		{
			if (_switchLabel != null)
				_switchLabel.Text = BuildSwitchText();
		}

		private string BuildComboControlText()
		{
			if (_comboControl == null)
				return a.nj.쮲();
			// Leaves out IsEditable, so toggling it on this control leaves the label text as it
			// was.
			return $"{a.nj.쯰쯲()}{_comboControl.Value ?? a.nj.쯰쯗()}{a.nj.쯰쯡()}{a.nj.쯰쯴()}{_comboControl.SelectedCaption ?? a.nj.쯰쯩()}{a.nj.쯰쯡()}{a.nj.쯰쯝()}{_comboControl.IsValid}{a.nj.쯰쮧()}{a.nj.쯰쮋()}{_comboControl.ValidationError ?? a.nj.쯰쯩()}{a.nj.쯰쮐()}{_comboControlChangeCount}";
		}

		private void RefreshComboControlLabel()
		{
			if (_comboControlLabel != null)
				_comboControlLabel.Text = BuildComboControlText();
		}
		#endregion
	}
}
