/*
 * Disposable card template that takes an item and an x, y position. It exposes its nodes as a
 * read-only list and raises Clicked with the item.
 */
namespace BB.Features.FeaturedDocks.Views.Templates
{
    using System;
    using Monosyne.Scene.V3;
    using System.Collections.Generic;
    using Models;

    internal interface ICardTemplateComponent : IDisposable
    {
        event Action<Item> Clicked;
        IReadOnlyList<AbstractNode> Views { get; }

        void SetItem(Item item);
        void SetPosition(int x, int y);
    }
}
