/*
 * A tab control. uiTabs holds a Buttons strip docked on top and a Content area that fills the
 * rest, and each uiTabPage is a child of Content. AddPage creates a page, and the first page added
 * becomes selected. UpdateState rebuilds the whole button strip each time the selection changes or
 * a page is added. For every page with IsTabVisible set, it shows only the selected page and
 * creates a button whose click selects that page and raises OnTabClick.
 */
using lornerex.App.Localization;
using SkiaSharp;
using System;

namespace lornerex.App.UI;

public class uiTabPage : uiObject
{
    public string Caption { get; set; } = "";
    public uiBitmapResource? Icon { get; set; }
    public bool IsTabVisible { get; set; } = true;

    public uiTabPage(string? classes = null, uiStyle? style = null) : base(classes, style)
    {
        Setup
            .Layout_Dock_Fill()
            .Size_Fit()
            .Padding("0.5h");

        // Pages start hidden; UpdateState makes only the selected page visible.
        IsVisible = false;
    }
}

public class uiTabs : uiObject
{
    public uiObject Buttons { get; private set; }
    public uiObject Content { get; private set; }

    public uiTabs(string? classes = null, uiStyle? style = null) : base(classes, style)
    {
        Buttons = Add<uiObject>(o =>
        {
            o.Setup
            .Layout_Dock_Top(uiAlign.Stretch)
            .Width_Fit()
            .Height_Content()
            .Spacing(0);
        });

        Content = Add<uiObject>(o =>
        {
            o.Setup
            .Layout_Dock_Fill()
            .ColorBackground(SKColors.White);
        });
    }

    private uiTabPage selectedPage = null;

    public uiTabPage SelectedPage 
    { 
        get
        {
            return selectedPage;
        }

        set
        {
            // There is no equality check, so assigning the same page rebuilds the buttons again,
            // and assigning null hides every tab-visible page.
            selectedPage = value;
            UpdateState();
        }
    }

    public event Action<uiTabs> OnTabClick;

    public uiTabPage AddPage(string caption, uiBitmapResource? icon = null)
    {
        var p = Content.Add<uiTabPage>();
        p.Caption = caption;
        p.Icon = icon;

        // The first page is selected automatically, which rebuilds the buttons through the setter;
        // later pages need the explicit UpdateState call to get a button.
        if(selectedPage == null)
            SelectedPage = p;
        else
            UpdateState();

        return p;
    }

    public void UpdateState()
    {
        // All existing buttons and their click closures are discarded on each rebuild.
        Buttons.Clear();
        Content.Children.Lock();
        try
        {
            foreach (var c in Content.Children.Items)
            {
                // Pages with IsTabVisible false are skipped entirely: they get no button and their
                // IsVisible is left as it was.
                if (c is uiTabPage p && p.IsTabVisible)
                {
                    p.IsVisible = p == selectedPage;

                    var isSelected = p == selectedPage;
                    Buttons.Add<uiButton>(btn =>
                    {
                        btn.Setup
                        .Layout_Flow()
                            .Width_Content(ParseValue("8x"))
                            .Height_Content(ParseValue("3x"))
                            .Padding("1x 0.5x")
                            .Rounding(0)
                            .BorderWidth(0)
                            .Caption(p.Caption)
                            .OnClick((b) =>
                            {
                                // Each iteration captures its own p, so every button selects its
                                // own page.
                                SelectedPage = p;
                                OnTabClick?.Invoke(this);
                            });

                        if (p.Icon != null)
                            btn.Image = p.Icon;

                        // The selected tab uses the theme button background with white text; the
                        // others are transparent with black text.
                        if(isSelected)
                        {
                            btn.ColorNormalBack = Theme.Color_ButtonBackground;
                            btn.ColorNormalFore = SKColors.White;
                        }
                        else
                        {
                            btn.ColorNormalBack = SKColors.Transparent;
                            btn.ColorNormalFore = SKColors.Black;
                        }
                    });
                }
            }
        }
        finally
        {
            Content.Children.Unlock();
        }
    }
}
