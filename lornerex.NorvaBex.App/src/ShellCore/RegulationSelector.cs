/*
 * Wraps a read-only text control with a "..." action that opens a regulation selection dialog. The
 * control shows the Info of the Options entry whose name matches the selection, or the localized
 * name when none matches. A dialog result that is non-null and differs from the current selection
 * becomes Selected, which refreshes the control, and then raises Changed.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using SkiaSharp;

namespace ShellCore;

internal class RegulationSelector
{
	private readonly uiControlText control;

	private readonly RegulationGroup group;

	private RegulationInfo[] regulations = Array.Empty<RegulationInfo>();

	private string title;

	private readonly List<(string Name, string Info)> options = new List<(string, string)>();

	private string selectedName;

	public uiControlText Control
	{
		get
		{
			return control;
		}
	}

	public RegulationGroup Group
	{
		get
		{
			return group;
		}
	}

	public RegulationInfo[] Regulations
	{
		get
		{
			return regulations;
		}
		set
		{
			regulations = value;
		}
	}

	public string Title
	{
		get
		{
			return title;
		}
		set
		{
			title = value;
		}
	}

	public List<(string Name, string Info)> Options
	{
		get
		{
			return options;
		}
	}

	public event Action<RegulationSelector>? Changed;

	public string Selected
	{
		get
		{
			return selectedName;
		}
		set
		{
			selectedName = value;
			Refresh();
		}
	}

	public bool IsVisible
	{
		get
		{
			return Control.IsVisible;
		}
		set
		{
			Control.IsVisible = value;
		}
	}

	public RegulationSelector(global::NorvaBex.App.Layout.iduLayoutSection owner, bbLoc label, RegulationGroup group)
		: this(owner.AddTextField(label, null), group)
	{
	}

	public RegulationSelector(uiControlText control, RegulationGroup group)
	{
		this.group = group;
		this.control = control;
		// Read-only so the value changes only through the dialog action.
		Control.IsReadOnly = true;
		Control.AddAction("...", null, OnChooseClicked);
	}

	public void Refresh()
	{
		// The first entry with a matching name wins when names repeat; a null selection shows the
		// localized empty name.
		foreach (var item in Options)
		{
			if (item.Name == selectedName)
			{
				Control.Value = item.Info;
				return;
			}
		}
		Control.Value = locMessages.LocalizeNormName(selectedName ?? "", null);
	}

	private async Task ChooseAsync()
	{
		string text = await global::tagm.uiDialog_RegulationSelect.Show(Regulations, Group, selectedName, Options, Title);
		// A null result or an unchanged name leaves the selection alone and raises no Changed
		// event.
		if (text != null && !(text == selectedName))
		{
			Selected = text;
			Changed?.Invoke(this);
		}
	}

	private void OnChooseClicked(uiButton button)
	{
		ChooseAsync();
	}
}
