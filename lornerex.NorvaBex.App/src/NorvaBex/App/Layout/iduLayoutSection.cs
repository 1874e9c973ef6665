using System;
using lornerex.App.Localization;
using lornerex.App.UI;

namespace NorvaBex.App.Layout;

/// <summary>
/// The part of a section that adds a captioned control (its text fields, combos and the pages'
/// own controls go through it); the captions share the layout's caption column.
/// </summary>
internal partial class iduLayoutSection
{
    public T 쯒<T>(bbLoc caption, Action<T>? setup) where T : uiControlBase
    {
        var item = Content.Add<T>(c =>
        {
            c.Setup
                .Layout_Dock_Top(uiAlign.Stretch)
                .Width_Fit()
                .Height_Content()
                .Margin(null, null, null, Content.ParseValue(iduLayout.ControlSpacing));
            c.CaptionPosition = uiControlCaptionPosition.Left;
        });
        _layout.RegisterControl(item);
        // A caption that changes with the language may change the widest caption.
        item.LocBind(caption, text =>
        {
            item.CaptionText = text;
            _layout.UpdateCaptionWidth();
        });
        setup?.Invoke(item);
        return item;
    }
}
