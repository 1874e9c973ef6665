/*
 * Builds a stacked form inside a parent UI object. A container holds sections, each with a bold
 * title or a fold button and a content area, plus a button panel created when the first button is
 * added. Controls and notes registered with the layout share one caption width, which
 * UpdateCaptionWidth takes from the widest caption text and pushes to every registered item, so
 * captions line up and notes are indented past them. Folding a section hides its content, updates
 * the fold button caption and re-lays out the container.
 */
using System;
using System.Collections.Generic;
using lornerex.App.Localization;
using lornerex.App.UI;
using SkiaSharp;
using 쯒;
using ShellCore;

namespace NorvaBex.App.Layout;

/// <summary>
/// The container is created during construction, so making an iduLayout attaches it to iuiParent at
/// once.
/// </summary>
internal class iduLayout(uiObject iuiParent)
{
    internal const string SectionSpacing  = "1.25h";
    internal const string SectionMargin   = "1.25h";
    internal const string ControlSpacing  = "0.5h";
    internal const string CaptionPadding  = "0.75h";
    internal const string ButtonSpacing   = "1.25h";
    internal const string SubtitleSpacing = "0.25h";
    internal const string CaptionGap      = "2x";

    /// <summary>
    /// Sections, their headers and content, and the button panel are all appended to this one
    /// container in the order they are created.
    /// </summary>
    private readonly uiObject _container = iuiParent.Add<uiObject>(item =>
    {
        item.Setup
            .Layout_Flow(null, null, true, true)
            .Width_ContentOrFit(a.nj.쯚쮛(), a.nj.쯚쮬())
            .Height_Content()
            .IsFocusSwitcher(true);
    });
    public uiObject Container => _container;

    /// <summary>
    /// Stays null until the first AddButton call creates it.
    /// </summary>
    private uiObject? _buttonPanel;
    /// <summary>
    /// Stays 0 until UpdateCaptionWidth finds at least one non-empty caption.
    /// </summary>
    private float     _captionWidth;

    public float CaptionWidth { get => _captionWidth; private set => _captionWidth = value; }

    private readonly List<iduLayoutSection> _sections  = [];
    private readonly List<uiControlBase>    _controls  = [];
    private readonly List<uiText>           _subtitles = [];

    /// <summary>
    /// Only the first section gets isFirst true, which picks a different middle part of its header
    /// margin; the constructor adds the header and content to the container immediately.
    /// </summary>
    public iduLayoutSection AddSection(bbLoc name, bbLoc? subtitle = null, bool isFolding = false, bool isHidden = false)
    {
        var section = new iduLayoutSection(this, name, subtitle, _sections.Count == 0, isFolding, isHidden);
        _sections.Add(section);
        return section;
    }

    /// <summary>
    /// iSpace is parsed by Container.ParseValue and passed as the button's content width argument.
    /// </summary>
    public uiButton AddButton(bbLoc caption, Action<uiButton> action, string iSpace = "10x")
    {
        // The panel is created where the first button is added, so sections added afterwards
        // appear after it in the container; later buttons reuse the same panel.
        if (_buttonPanel == null)
        {
            _buttonPanel = Container.Add<uiObject>(item =>
            {
                item.Setup
                    .Layout_Dock_Top(uiAlign.Stretch)
                    .Width_Fit()
                    .Height_Content()
                    .Spacing(a.nj.쮜쯎())
                    .Margin(a.nj.쮢쮻());
            });
        }

        return _buttonPanel.Add<uiButton>(item =>
        {
            item.Setup
                .Layout_Flow(uiAlign.CenterHori, null, false, false)
                .Width_Content(Container.ParseValue(iSpace), null)
                .Caption(caption)
                .OnClick(action);
        });
    }

    /// <summary>
    /// A new control takes the current width right away, so it is aligned even before the next
    /// UpdateCaptionWidth, which pushes later changes.
    /// </summary>
    internal void RegisterControl(uiControlBase item)
    {
        _controls.Add(item);
        item.CaptionWidth = CaptionWidth;
    }

    internal void RegisterSubtitle(uiText item)
    {
        _subtitles.Add(item);
        item.Margin = SubtitleMargin(CaptionWidth);
    }

    /// <summary>
    /// The left margin equals the caption width, so note text starts past the caption column; only
    /// the bottom margin comes from a parsed string.
    /// </summary>
    private uiThickness SubtitleMargin(float width)
    {
        return new uiThickness(width, 0f, 0f, Container.ParseValue(a.nj.쯚쮌()));
    }

    /// <summary>
    /// Each non-empty caption is measured by parsing a fixed prefix plus the caption text, and the
    /// largest result wins; empty captions are skipped and add nothing.
    /// </summary>
    internal void UpdateCaptionWidth()
    {
        var width = 0f;
        foreach (var item in _controls)
        {
            if (!string.IsNullOrEmpty(item.CaptionText))
                width = Math.Max(width, Container.ParseValue(a.nj.쯚쯄() + item.CaptionText));
        }

        // The gap is added only when some caption was found, so a layout with no captions keeps
        // width 0 and nothing is indented.
        if (width > 0) width += Container.ParseValue(a.nj.쯚쯳());
        // Differences under half a unit are ignored, for example 120.3 against a stored 120.0
        // returns early, so tiny measurement changes don't cause a re-layout.
        if (Math.Abs(width - CaptionWidth) < 0.5f) return;

        CaptionWidth = width;
        foreach (var item in _controls)
        {
            item.CaptionWidth = width;
        }

        foreach (var item in _subtitles)
        {
            item.Margin = SubtitleMargin(width);
        }

        // A single invalidation after all controls and notes have been updated.
        Container.Invalidate_Layout();
    }
}

internal partial class iduLayoutSection
{
    /// <summary>
    /// Set once in the constructor; _isFolding says whether the section can fold, while _folding
    /// holds its current folded state.
    /// </summary>
    private readonly iduLayout _layout;
    private readonly bbLoc     _name;
    private readonly bool      _isFolding;
    private uiButton?          _foldButton;
    private readonly uiObject  _displayRoot;
    private bool               _folding;

    public uiObject Content => _displayRoot;

    /// <summary>
    /// The header, then the content root, then an optional subtitle inside the content are added in
    /// that order.
    /// </summary>
    internal iduLayoutSection(iduLayout layout, bbLoc name, bbLoc? subtitle, bool isFirst, bool isFolding, bool isHidden)
    {
        _layout    = layout;
        _name      = name;
        _isFolding = isFolding;

        var container = layout.Container;
        // The margin is built by joining three strings, and only the middle part depends on
        // whether this is the first section.
        var margin = a.nj.쯚쮿() + (isFirst ? a.nj.쯚쯠() : a.nj.쯚쮥()) + a.nj.쯚쮒();

        // A foldable section gets a clickable header whose caption is set by _Update; otherwise
        // the header is a plain bold text.
        if (isFolding)
        {
            _foldButton = container.Add<uiButton>(item =>
            {
                item.Setup
                    .Layout_Dock_Top(uiAlign.Stretch)
                    .Width_Fit()
                    .Height_Content()
                    .FontSize(a.nj.쮢쯨())
                    .ContentAlign(uiAlign.Left, uiAlign.CenterVert)
                    .Padding(a.nj.쯚쯠())
                    .Margin(margin)
                    .OnClick(OnFoldClick);
                item.TextControl.Setup.FontBold();
                item.ColorNormalBack  = SKColors.Transparent;
                item.ColorHoverBack   = 쯨.NoteColor.WithAlpha(16);
                item.ColorPressedBack = 쯨.NoteColor.WithAlpha(32);
                item.ColorNormalFore  = 쯨.NoteColor;
                item.ColorHoverFore   = 쯨.NoteColor;
                item.ColorPressedFore = 쯨.NoteColor;
            });
            // Renaming goes through _Update rather than setting the text directly, so the
            // fold-state prefix is kept.
            _foldButton.LocBind(name, OnNameChanged);
        }
        else
        {
            var title = container.Add<uiText>(item =>
            {
                item.Setup
                    .Layout_Dock_Top(uiAlign.Stretch)
                    .Width_Fit()
                    .Height_Content()
                    .FontSize(a.nj.쮢쯨())
                    .FontBold()
                    .ColorForeground(쯨.NoteColor)
                    .Padding(a.nj.쯚쯠())
                    .Margin(margin);
            });
            title.LocBind(name, text => title.Text = text);
        }

        _displayRoot = container.Add<uiObject>(item =>
        {
            item.Setup
                .Layout_Dock_Top(uiAlign.Stretch)
                .Width_Fit()
                .Height_Content()
                .Margin(a.nj.쮢쯀());
        });

        if (subtitle is not null)
            AddSubtitle(subtitle);

        // Assigning even false on a foldable section runs _Update, which gives the fold button its
        // first caption; for a non-folding section the setter returns and nothing changes.
        IsFolded = isFolding & isHidden;
    }

    public bool IsFolded
    {
        get => _folding;
        set
        {
            // Non-folding sections ignore the value, so IsFolded stays false for them.
            if (!_isFolding) return;

            _folding = value;
            Content.IsVisible = !value;

            _Update();
            _layout.Container.Invalidate_Layout();
        }
    }

    private void _Update()
    {
        // One of two prefix strings is chosen by the folded state and placed before the current
        // name text.
        _foldButton?.Setup.Caption((_folding ? a.nj.쯚쮁() : a.nj.쯚쯙()) + _name.GetText());
    }

    public SectionSubtitle AddSubtitle(bbLoc? text = null)
    {
        return SectionSubtitle.Add(Content, text);
    }

    public uiControlText AddTextField(bbLoc caption, bbLoc? hint = null)
    {
        return 쯒<uiControlText>(caption, item =>
        {
            if (hint is not null)
                item.Setup.Hint(hint);
        });
    }

    public uiControlCombo AddCombo(bbLoc caption, bbLoc? hint = null)
    {
        // Unlike AddTextField, which sets the hint during setup, the combo's hint is applied
        // through a LocBind callback after creation.
        var combo = 쯒<uiControlCombo>(caption, null);
        if (hint is not null)
            combo.LocBind(hint, text => combo.Hint = text);
        return combo;
    }

    public uiText AddNote(bbLoc? text = null)
    {
        var note = Content.Add<uiText>(item =>
        {
            item.Setup
                .Layout_Dock_Top(uiAlign.Stretch)
                .Width_Fit(a.nj.쮢쮅(), null)
                .Height_Content()
                .ColorForeground(쯨.쯣)
                .Wrap(true)
                .Padding(a.nj.쮢쯟());
        });
        if (text is not null)
            note.LocBind(text, value => note.Text = value);

        // Registering makes the note's left margin follow the shared caption width.
        _layout.RegisterSubtitle(note);
        return note;
    }

    private void OnFoldClick(uiButton button)
    {
        // Only fold buttons wire this handler, so the toggle always reaches a foldable section.
        IsFolded = !IsFolded;
    }

    private void OnNameChanged(string text)
    {
        _Update();
    }
}
