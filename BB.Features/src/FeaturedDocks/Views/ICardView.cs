/*
 * Declares a card view that holds an Item, raises Clicked with an Item, exposes its size, settable
 * template size and scene nodes, and is positioned by integer coordinates.
 */
using System;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using Monosyne;
using System.Collections.Generic;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
	public interface ICardView : IContentView
	{
		event Action<Item> Clicked;

		Size Size { get; }

		CardInfo.Size TemplateSize { get; set; }

		IReadOnlyList<AbstractNode> Views { get; }

		void SetItem(Item item);

		void SetPosition(int x, int y);

		Item GetItem();
	}
}
