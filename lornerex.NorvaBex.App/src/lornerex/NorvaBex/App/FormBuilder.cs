using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;

namespace lornerex.NorvaBex.App;

/// <summary>A line of text in a form section that can be changed or hidden.</summary>
internal class uiNote
{
  private readonly uiText text;

  public uiNote(uiObject parent, bbLoc? loc)
  {
    text = parent.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height_Content().Wrap(true).Text(string.Empty));
    if (loc != null) text.LocBind(loc, s => text.Text = s);
  }

  public void SetText(string value) => text.Text = value ?? string.Empty;

  public void SetVisible(bool visible) => text.IsVisible = visible;
}

/// <summary>Builds a form of captioned sections and a row of buttons under them in <paramref name="owner"/>.</summary>
internal class FormBuilder
{
  private readonly uiObject sections;
  private readonly uiObject buttons;

  public FormBuilder(uiObject owner)
  {
    buttons = owner.Add<uiObject>(o => o.Setup.Layout_Dock_Bottom(uiAlign.Stretch).Width_Fit().Height_Content().Padding("0.5h").Spacing("0.25h"));
    sections = owner.Add<uiObject>(o => o.Setup.Layout_Dock_Fill().Size_Fit().Padding("0.5h").Spacing("0.5h").ScrollingV(true));
  }

  /// <summary>A captioned section (see <see cref="bbDialogBuilder.AddPanel"/>).</summary>
  public bbDialogBuilderPanel AddSection(bbLoc caption, bbLoc? hint, bool horizontal, bool hidden)
    => new bbDialogBuilderPanel(sections, caption, hint, horizontal, hidden);

  public uiButton AddButton(bbLoc caption, Action<uiButton> onClick, string name)
    => buttons.Add<uiButton>(b =>
    {
      b.Name = name;
      b.Setup.Layout_Flow(null, null, false, false).Caption(caption).OnClick(onClick);
    });
}

/// <summary>
/// A choice of one regulation of a group: the catalog's regulations of that group for the country (or for no
/// country), after the extra entries.
/// </summary>
internal class RegulationListBox
{
  private readonly uiControlCombo combo;
  private readonly RegulationGroup group;
  private RegulationInfo[] catalog = Array.Empty<RegulationInfo>();

  public RegulationListBox(bbDialogBuilderPanel panel, bbLoc caption, RegulationGroup group)
  {
    this.group = group;
    combo = panel.AddCombo(caption);
  }

  /// <summary>The country whose regulations are offered; empty offers all.</summary>
  public string? Country { get; set; }

  /// <summary>Entries (value, caption) listed before the regulations.</summary>
  public List<(string Value, string Caption)> Entries { get; } = new();

  /// <summary>The chosen regulation's name.</summary>
  public string? Value
  {
    get => combo.Value;
    set => combo.Value = value;
  }

  public uiControlCombo Combo() => combo;

  public void SetCatalog(RegulationInfo[] regulations) => catalog = regulations ?? Array.Empty<RegulationInfo>();

  /// <summary>Lists the entries and the regulations again; the choice is kept.</summary>
  public void RebuildItems()
  {
    string? previous = combo.Value;
    combo.Items.Clear();
    foreach ((string value, string caption) in Entries)
      combo.Items.Add(new uiComboItem(value, caption));
    foreach (RegulationInfo reg in catalog.Where(r => r.Group == group
               && (string.IsNullOrEmpty(Country) || string.IsNullOrEmpty(r.CountryCode) || r.CountryCode == Country)))
      combo.Items.Add(new uiComboItem(reg.Name, locMessages.LocalizeNormName(reg.Name)));
    combo.Value = previous;
  }

  public void OnChanged(Action<RegulationListBox> handler) => combo.Setup.OnChanged(_ => handler(this));

  public void SetEditable(bool editable) => combo.IsReadOnly = !editable;
}

/// <summary>
/// A window's content (a form) shown in a dialog (<see cref="uiWndDialog"/>): its title and the dialog that shows it.
/// </summary>
internal class uiWnd : uiObject
{
  private string title = string.Empty;

  public uiWnd(string? name = null, uiStyle? style = null) : base(name, style)
  {
    Setup.Layout_Dock_Fill().Size_Fit();
  }

  public string GetTitle() => title;

  protected void SetTitle(string value)
  {
    title = value ?? string.Empty;
    GetDialog()?.Setup.Caption(title);
  }

  /// <summary>The dialog that shows the window, or null.</summary>
  protected uiWndDialog? GetDialog()
  {
    for (uiObject? o = Parent; o != null; o = o.Parent)
      if (o is uiWndDialog dialog) return dialog;
    return null;
  }

  /// <summary>The language changed: texts are set again.</summary>
  protected virtual void OnLocalize() { }

  protected override void OnLocChanged()
  {
    base.OnLocChanged();
    OnLocalize();
  }
}

/// <summary>A dialog that shows a <see cref="uiWnd"/>; the window closes it (after saving or cancelling).</summary>
internal class uiWndDialog : uiDialog_Window
{
  public uiWndDialog(uiWnd window) : base()
  {
    Setup.Caption(window.GetTitle());
    WindowControl.Setup.Width_Fit().Height_Fit();
    Content.Add(window);
  }

  public override void Close() => DialogResult.Accept();

  /// <summary>Shows <paramref name="window"/> in a dialog; completes when the window closes it.</summary>
  public static Task Show(uiWnd window) => uiEngine.Root.ShowDialog(new uiWndDialog(window));
}
