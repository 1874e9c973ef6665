/*
 * Title views with a write-only title, a bitmap or TTF font type and a check of whether a text is
 * supported, plus a factory that creates one for a given text.
 */
using System;

using Monosyne.Behaviours;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IFrameTitleView : IContentView
    {
        string Title { set; }

        TitleFontType Type { get; }

        bool IsSupported(string text);
    }

    public interface IFrameTitleViewFactory
    {
        IFrameTitleView Create(string text);
    }

    public enum TitleFontType
    {
        Bitmap,
        Ttf
    }
}
