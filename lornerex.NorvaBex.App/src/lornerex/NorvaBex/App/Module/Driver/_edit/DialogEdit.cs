/*
 * Shows a dialog for adding or editing a driver document and hands back what was entered. The
 * static entry points build a DialogEdit, show it, and read Result, which Dialog_Confirm fills
 * from the type combo and the two date-time controls. When adding, the transfer checkbox state is
 * also saved as a setting. A separate helper asks the user to confirm a document that reaches
 * close to the end of an undocumented period.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;

using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.UI;
using lornerex.NorvaBex.Core;
using lornerex.NorvaBex.Core.Localization;

namespace lornerex.NorvaBex.App.Module.Driver._edit;
using Driver = lornerex.NorvaBex.API.Interface.Driver;

internal partial class DialogEdit : uiDialog_BaseNorvaBex
{
	//----------------------------
	//
	//		KONSTRUKTO
	//
	//----------------------------

	internal static async Task<bool> AskForConflict_UndocumentedPeriod(Driver? driver, DriverDocument child)
	{
		var conflict = driver?.Evaluation?.UndocumentedPeriodsInternal;
		if (conflict == null)
		{
			return true;
		}

		var conflictBegin = conflict.TimeBegin;
		var conflictEnd = conflict.TimeEnd;

		// An empty or inverted period counts as no conflict.
		if (conflictEnd <= conflictBegin)
		{
			return true;
		}

		// Example: if the period ends at 10:00, a document ending at 09:50 passes without asking,
		// while one ending at 09:55 leads to the confirmation.
		if (child.TimeEnd < conflictEnd.AddMinutes(-6))
		{
			return true;
		}

		// The time shown is the period end, treated as UTC and converted to the app's time zone.
		var conflictBeginLocal = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(conflictEnd, DateTimeKind.Utc), bbApp.Loc.TimeZone);
		return await uiDialog_Confirm.Show(LocText.bb_NorvaBex_Localization_Driver_Document_Conflict_Description.GetText(null, new List<bbLocParam>() { bbLocParam.Text(conflictBeginLocal.ToString(bbTimeZones.DisplayFormat)) }), LocText.bb_NorvaBex_Localization_Driver_Document_Conflict_Title.GetText(), LocText.bb_NorvaBex_Localization_Driver_Document_Conflict_Confirm.GetText());
	}

	public bool IsTransferred
	{
		get { return this._isTransferred; }
		private set { this._isTransferred = value; }
	}

	public static async Task<(DriverDocument? Result, bool IsTransferred)> DialogToAdd(DriverDocument? child = null)
	{
		var wasIncluded = await Settings.Driver_Document_Transfer.GetValueAsync();
		var loader = new DialogEdit(child, true, wasIncluded);
		if (await DialogShow(loader) == false)
		{
			return (null, false);
		}

		// A missing checkbox counts as unchecked, and the setting is written only when the value
		// changed.
		var isChecked = loader._chkLink?.IsChecked ?? false;
		if (isChecked != wasIncluded)
		{
			await Settings.Driver_Document_Transfer.SetValueAsync(isChecked);
		}

		return (loader.Result, loader.IsTransferred);
	}

	public static async Task<DriverDocument?> DialogToEdit(DriverDocument child)
	{
		var loader = new DialogEdit(child, false, false);
		if (await DialogShow(loader) == false)
			return null;
		return loader.Result;
	}

	//----------------------------
	//
	//		OBSAH
	//
	//----------------------------

	DriverDocument? _source;
	DriverDocument? _result;
	public DriverDocument? Result
	{
		get { return this._result; }
		private set { this._result = value; }
	}

	uiControlCombo _type_input;
	uiControlDateTime _time_begin;
	uiControlDateTime _time_end;
	uiCheckText _chkLink;
	private bool _isTransferred;

	protected override void Dialog_Confirm()
	{
		var timeBegin = this._time_begin.Value;
		var timeEnd = this._time_end.Value;
		// If either time is empty, the method returns without accepting, so the dialog stays open
		// and Result stays unset.
		if (!timeBegin.HasValue || !timeEnd.HasValue)
		{
			return;
		}

		DriverDocumentType type = default;
		if (this._type_input.Value != null)
		{
			// If the text does not parse, type stays at its default value.
			Enum.TryParse(this._type_input.Value, out type);
		}

		this.Result = new DriverDocument() { Identity = this._source?.Identity, Type = type, TimeBegin = timeBegin.Value, TimeEnd = timeEnd.Value };
		// Transfer is requested only when the box is checked and the type is not Other.
		this.IsTransferred = (this._chkLink?.IsChecked ?? false) && type != DriverDocumentType.Other;
		base.DialogResult.Accept();
	}
}
