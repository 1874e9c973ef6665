using lornerex.App.UI;

namespace lornerex.NorvaBex.App;

/// <summary>A form that hosts asset panels; lays itself out again when a panel's texts change.</summary>
internal class FormHost : uiObject
{
  public FormHost(string? name = null, uiStyle? style = null) : base(name, style)
  {
  }

  /// <summary>A hosted element changed its texts (language change): its size may have changed.</summary>
  public virtual void OnElementLocChanged(uiObject element) => Invalidate_Layout();
}

/// <summary>Layout values of the asset panels.</summary>
internal static class Defines
{
  /// <summary>The key of a panel that was given none.</summary>
  internal static string DefaultKey() => nameof(DefaultKey);

  internal static string FieldPads() => nameof(FieldPads);

  internal static string FieldSpacing() => nameof(FieldSpacing);
}
