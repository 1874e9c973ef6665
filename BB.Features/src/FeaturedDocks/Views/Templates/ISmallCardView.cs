using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views.Templates
{
    /// <summary>
    /// The small card template: shows one item and raises Clicked with it.
    /// </summary>
    public interface ISmallCardView : IContentView
    {
        event Action<Item> Clicked;

        IReadOnlyList<AbstractNode> Views { get; }

        Size Size { get; }

        CardInfo.Size TemplateSize { get; }

        void SetItem(Item item);

        void SetPosition(int x, int y);
    }
}
