#pragma warning disable 0067

using System.Collections.Generic;
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Stickers.Views
{
    internal class EmptyStickerTemplateView : ContentViewBase, IEmptyStickerTemplateView
    {
        private readonly ControlNode _content;

        public EmptyStickerTemplateView(Game game)
        {
            _content = new ControlNode(game);

            Views = new[]
            {
                _content
            };
        }

        public override ContainerNode Content => _content;
        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(EmptyStickerViewModel model, int tag = 0)
        {
        }

        public IEmptyStickerTemplateView WithSize(Size size)
        {
            // ItemSize reads back this bounding rectangle, so it reports the size set here;
            // returning this allows calls to be chained.
            Content.BoundingRect = new Rectangle(size);

            return this;
        }
    }
}
